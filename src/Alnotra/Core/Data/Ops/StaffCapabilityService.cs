using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Ops;

/// <summary>capability checks and the capability matrix, called through the ops gateway.</summary>
public sealed class StaffCapabilityService
{
    /// <summary>the code of the role that is the break-glass administrator.</summary>
    public const string SuperAdminRoleCode = "superadmin";

    /// <summary>
    /// Both methods forward to this gateway and return its result as is, so this class keeps no
    /// capability or role state of its own.
    /// </summary>
    readonly IOpsGateway _gw;

    /// <summary>
    /// The gateway is stored as given. Calls name their target by literal strings such as
    /// "StaffCapabilityService.HasAsync", not by nameof, so renaming a method here leaves the
    /// string it sends unchanged.
    /// </summary>
    public StaffCapabilityService(IOpsGateway gw) => _gw = gw;

    /// <summary>does the acting staff user hold <paramref name="capability"/>? Capabilities are staff-level cross-product actions, so no tenant or product context is taken.</summary>
    public Task<bool> HasAsync(string roleCode, string capability, CancellationToken ct = default)
        => _gw.CallAsync<bool>("StaffCapabilityService.HasAsync", false, [capability], ct);

    /// <summary>the platform capability-grant matrix: the capability catalogue, the platform roles, and the (roleId, capabilityCode) grants.</summary>
    public Task<CapabilityMatrix> MatrixAsync(CancellationToken ct = default)
        => _gw.CallAsync<CapabilityMatrix>("StaffCapabilityService.MatrixAsync", false, [], ct);
}

/// <summary>one row of the platform capability catalogue: the stable code, the operator-facing name and description, the app area it belongs to, the approval action it gates (null when not approval-gated), the product it is scoped to (null for none) and whether it is active.</summary>
public sealed record CapabilityRow(string Code, string Name, string Description, string AppArea, string? ApprovalAction, short? ProductId, bool IsActive);

/// <summary>the capability matrix: the catalogue of assignable capabilities, the platform roles, and the (roleId, capabilityCode) grants.</summary>
public sealed record CapabilityMatrix(IReadOnlyList<CapabilityRow> Capabilities, IReadOnlyList<(Guid roleId, string roleCode, string roleName)> Roles, IReadOnlySet<(Guid roleId, string capabilityCode)> Granted);
