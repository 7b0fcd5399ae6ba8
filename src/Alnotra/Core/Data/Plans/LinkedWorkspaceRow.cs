using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Plans;

/// <summary>
/// A <see cref="LinkedWorkspace"/> link as the admin sees it - authored on the product's own page
/// (a plan entitlement with TargetType=workspace), read-only on the management tenant's
/// Entitlements tab.
/// </summary>
public sealed record LinkedWorkspaceRow(
    Guid Id,
    Guid SourceTenantId,
    string SourceWorkspace,
    string AddOn,
    Guid TargetTenantId,
    string TargetWorkspace,
    string TargetProduct,
    LinkedWorkspaceStatus Status,
    DateOnly? EndsOn,
    DateTime CreatedAtUtc);

/// <summary>
/// Product-to-product links authored as catalogue entitlements.
/// </summary>
public sealed class ProductAddOnLinker
{
    /// <summary>Operation-log events the admin logs when a link is created / removed.</summary>
    public const string LinkedEvent = "workspace.linked";
    /// <summary>
    /// Both names are const, so referencing assemblies copy the text at build time and must be
    /// rebuilt if it changes; entries already logged keep the old name.
    /// </summary>
    public const string UnlinkedEvent = "workspace.unlinked";
}
