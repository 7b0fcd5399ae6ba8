namespace Alnotra.Core.Data.Content;

/// <summary>
/// One permission an organisation can grant its own people: its code, its display name, the
/// group it is listed under and whether holding it requires MFA.
/// </summary>
public sealed record PermissionOption(string Code, string Name, string Group, bool RequiresMfa = false);

/// <summary>A custom role as the management screens show it: who holds it, what it grants, and,
/// when the screen cloned it, who it was cloned from (so the author can see what they started
/// from).</summary>
public sealed record CustomRoleView(
    Guid Id, Guid TenantId, string Name, string? Description,
    IReadOnlyList<string> Permissions, int People, string? ClonedFrom = null);

/// <summary>One knowledge-base category as the provider's catalogue page shows it: which
/// product it belongs to and how many published articles it holds.</summary>
public sealed record KbCategoryView(
    int Id, short? ProductId, string? ProductCode, string Name, string Slug, int Articles);
