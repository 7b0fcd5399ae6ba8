namespace Alnotra.Admin.Services;

public sealed record OverrideRow(int Id, Guid TenantId, string Tenant, bool IsActive);

/// <summary>
/// Members after Overrides are optional and default to null, so callers may omit product, mapping
/// and language data. A null Languages or MissingLanguages means not supplied, which differs from
/// an empty list.
/// </summary>
public sealed record TemplateDetail(int Id, string Code, string Channel,
    string? Subject, string Body, bool IsActive, string? Category,
    IReadOnlyList<string> Tokens, IReadOnlyList<OverrideRow> Overrides,
    short? ProductId = null, string? ProductName = null,
    int? AlnotraDefaultId = null, string? MappedTo = null,
    string? LanguageCode = null,
    IReadOnlyList<TemplateLanguageTab>? Languages = null,
    IReadOnlyList<LanguageOption>? MissingLanguages = null);

/// <summary>Result of resolving a template for a workspace:
/// which tenant template (or platform default) was selected, at which
/// level of the hierarchy.</summary>
public sealed record WorkspaceResolution(Guid TenantId, string Workspace,
    int TemplateId, string Level, string Channel,
    string? Subject, string Body);

public sealed record Preview(string? Subject, string Body, IReadOnlyList<string> Unresolved,
    bool Truncated, int Length);
