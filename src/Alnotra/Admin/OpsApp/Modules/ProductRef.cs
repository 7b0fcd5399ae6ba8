namespace Alnotra.Admin.OpsApp.Modules;

/// <summary>
/// One product-catalog entry as staff sees it: the identity
/// (Id/Code/Name), the host contract this admin assumes of each
/// product — <c>AppBaseUrl</c> is the one non-guessable thing (token
/// consumption for workspace links, the firstpartyuri allow-list);
/// <c>WorkspaceOpenPath</c> / <c>StaffSupportPath</c> are conventions
/// with per-product overrides (null = the convention) — and the
/// entitlement gate id when the product gates behind one.
/// </summary>
public sealed record ProductRef(
    short Id,
    string Code,
    string Name,
    short SortOrder,
    bool IsActive,
    string AppBaseUrl,
    string? WorkspaceOpenPath,
    string? StaffSupportPath,
    string? UnitFeatureCode);
