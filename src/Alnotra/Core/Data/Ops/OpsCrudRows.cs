// The records the operator console carries across the membrane.
//
// The console admin SPA drives "CRUD management operation" screens over these.
// They are ONE vocabulary for two sides: the server returns them, and the client
// app deserialises them.
//
// They are DECLARED here because a contract holds shapes, not behaviour.
//
// Value equality, and positional parameters so a row destructures like a tuple.
// Carrying the row whole keeps the coordinate.
namespace Alnotra.Core.Data.Ops;

using Alnotra.Core.Data.Entities;

/// <summary>One org, for the super-org console. Cross-tenant; never a tenant screen.</summary>
public sealed record OrgRow(Guid Id, string Profile, string? Description, string? OrgEmail, bool IsArchived);

/// <summary>
/// One person across the whole platform (except the org super-owner). This is a
/// COORDINATE, not a grid row: `Membership` names which tenant it came from, because
/// the same person can appear under several rows.
/// </summary>
public sealed record InstanceUserRow(
    Guid UserId,
    string Email,
    string Username,
    bool IsActive,
    Guid InstanceProfileId,
    string? InstanceEmail,
    Membership Membership);

/// <summary>One workspace. `TenantName` is the "results are their own tenant" evidence.</summary>
public sealed record WorkspaceRow(
    Guid Id,
    Guid OrganisationId,
    string OrgProfile,
    string OrgKey,
    string Username,
    string Email,
    string? QueryString,
    bool IsActive,
    string TenantName);

/// <summary>
/// One point on a usage series.
///
/// `Failed` is reported SEPARATELY, never folded into `Succeeded`.
/// `Blocked` is a refusal BEFORE any spend was made, so it is its own column too.
/// </summary>
public sealed record UsagePointRow(DateOnly Period, int Succeeded, int Failed, int Blocked, long Tokens);

/// <summary>One model's turn in the mix.</summary>
public sealed record UsageModelRow(string Model, int Requests, long Tokens, decimal Cost);

// --------------------------------------------------------------------------- //
// The governance half of the assistant.
// --------------------------------------------------------------------------- //

public sealed record AssistPolicyRow(
    Guid? TenantId,            // null = the platform default
    string Scope,              // "platform" | "tenant"
    AssistConsentPolicy Policy,
    DateTime UpdatedAtUtc,
    string UpdatedBy);

/// <summary>
/// One support request or session — everything the operator needs to decide, in one row.
/// </summary>
public sealed record AssistRequestRow(
    Guid Id,
    AssistRequestKind Kind,
    Guid OrganisationId,
    string Organisation,
    Guid? TenantId,
    string? Workspace,            // the coordinate: a tenant, plus the org it belongs to
    Guid? PartnerId,
    string? Partner,
    Guid RequestedBy,
    string Requester,
    bool WantWrite,
    string ScopeCode,
    string? ExtraPermissions,
    int Hours,
    string? Reason,
    AssistRequestStatus Status,
    string? DecidedBy,
    DateTime? DecidedAtUtc,
    string? DecisionNote,
    Guid? ConsentId,
    Guid? SessionId,
    DateTime CreatedAtUtc,
    DateTime ExpiresAtUtc)
{
    /// <summary>Still awaiting a decision and not yet lapsed.</summary>
    public bool IsPending(DateTime nowUtc)
        => Status == AssistRequestStatus.Pending && ExpiresAtUtc > nowUtc;

    /// <summary>"Read-only" or "Read and change" — the access asked for.</summary>
    public string Access => WantWrite ? "Read and change" : "Read-only";

    /// <summary>Who the person talks to: their partner, or us.</summary>
    public string Who => Kind == AssistRequestKind.Partner
        ? $"{Requester} ({Partner ?? "your partner"})"
        : $"{Requester} (Alnotra support)";
}
