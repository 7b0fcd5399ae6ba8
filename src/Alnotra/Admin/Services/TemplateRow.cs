/*
 * Immutable records that carry template list rows, per-language template tabs and selectable
 * language options.
 */
namespace Alnotra.Admin.Services;

/// <summary>
/// The last four parameters default to null, so callers may leave them out.
/// </summary>
public sealed record TemplateRow(
    int Id,
    string Code,
    string Channel,
    string Subject,
    bool IsActive,
    string Category,
    int Overrides,
    short? ProductId = null,
    string? Mapping = null,
    int? AlnotraDefaultId = null,
    string? LanguageCode = null);

public sealed record TemplateLanguageTab(int Id, string LanguageCode, string Label, bool IsActive);

public sealed record LanguageOption(string Code, string Name);
