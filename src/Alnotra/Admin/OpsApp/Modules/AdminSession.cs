using Alnotra.Core.Data.Billing;

namespace Alnotra.Admin.OpsApp.Modules;

/// <summary>
/// Fields the shell needs at the start of a request.
/// </summary>
public sealed record AdminSession(
    Guid UserId,
    string? Name,
    string Role,
    string? RoleName,
    IReadOnlyList<string> Policies,
    IReadOnlyList<string> Capabilities,
    int? WorkCount,
    string IdentityUrl,
    string WebUrl,
    string Environment,
    string? ServerVersion,
    BillingOptions Billing);
