/*
 * Immutable records describe one step of a native sign-in flow: a status string plus optional data
 * for MFA, workspace choice, authenticator setup and a ticket. The boolean properties on the step
 * are derived from that status.
 */
namespace Alnotra.Core.Auth.Client;

public sealed record AlnotraNativeMfa(
    IReadOnlyList<string> Methods,
    bool CanTrustDevice);

public sealed record AlnotraNativeWorkspace(
    Guid TenantId,
    string TenantName,
    string OrganisationName,
    string RoleName,
    string Status,
    bool CanEnter);

/// <summary>
/// Only Status is required. Every other member defaults to null, so a step sets just the fields
/// that apply to it.
/// </summary>
public sealed record AlnotraNativeStep(
    string Status,
    string? Transaction = null,
    string? Message = null,
    string? Channel = null,
    string? MaskedDestination = null,
    int? RetryAfterSeconds = null,
    AlnotraNativeMfa? Mfa = null,
    IReadOnlyList<AlnotraNativeWorkspace>? Workspaces = null,
    string? OtpauthUri = null,
    string? SecretBase32 = null,
    string? QrSvg = null,
    IReadOnlyList<string>? RecoveryCodes = null,
    string? Ticket = null,
    int? ExpiresIn = null,
    Guid? TenantId = null,
    bool? HasPassword = null)
{
    /// <summary>
    /// Status checks use exact, case-sensitive string equality, so a status matching none of these
    /// makes every flag false.
    /// </summary>
    public bool IsReady => Status == "ready";

    /// <summary>
    /// The or-pattern applies to both statuses before the &amp;&amp; is evaluated. A
    /// "workspace_required" step is therefore true only when Workspaces is null, and an empty list
    /// counts as present.
    /// </summary>
    public bool NeedsBusiness => Status is "workspace_required" or "existing_account" && Workspaces is null;

    public bool IsExistingAccount => Status == "existing_account";

    public bool IsProvisioning => Status == "provisioning";

    public bool NeedsMfa => Status == "mfa_required";

    public bool NeedsMfaSetup => Status == "mfa_setup_required";

    public bool NeedsWorkspace => Status == "workspace_required";

    public bool NeedsPasswordChange => Status == "password_change_required";
}
