using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Tenancy;

/// <summary>
/// One row of the said-vs-did ledger: a member of the
/// organisation and what holding their role does to them under the policy now
/// in force.
/// </summary>
/// <param name="HasAuthenticator">True when the user has registered at least
/// one authenticator and so already satisfies the organisation's policy.</param>
/// <param name="HoldsPower">
/// True when the member's role currently carries a permission from the
/// power-admin set — a member the policy is about to put
/// out of reach is a standing risk the administrator should see before
/// lowering it, so the ledger carries it as data rather than leaving the
/// administrator to name roles correctly from memory.
/// </param>
/// <param name="PowerPermissions">
/// The role's currently-granted power permissions, so the administrator can
/// be told which reach is at stake rather than abstractly "admin". A property
/// of the member's role, not of the member, so two rows sharing a role share
/// the same value.
/// </param>
public sealed record MfaImpactRow(
    Guid UserId,
    string Name,
    string Role,
    bool IsOwner,
    bool IsAdmin,
    bool HasAuthenticator,
    bool HoldsPower = false,
    IReadOnlyList<string>? PowerPermissions = null);

/// <summary>
/// The organisation-wide second-factor policy plus its ledger, as the control
/// plane reports it.
/// </summary>
public sealed record MfaPolicyView(MfaRequirement Current, IReadOnlyList<MfaImpactRow> People);

/// <summary>
/// What saving a changed policy did — a security control
/// must be traceable, so the audit gets the same account as the caller: which
/// way the policy moved, who that left behind, and who will be asked at next
/// sign-in.
/// </summary>
public sealed record MfaPolicyChange(
    MfaRequirement From,
    MfaRequirement To,
    bool Lowered,
    IReadOnlyList<MfaImpactRow> Unprotected,
    IReadOnlyList<MfaImpactRow> NewlyAsked);
