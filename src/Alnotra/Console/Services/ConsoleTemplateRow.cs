namespace Alnotra.Console.Services;

/// <summary>
/// One row of the template list: a template and where it stands.
/// </summary>
public sealed record ConsoleTemplateRow(
    int TemplateId,
    string Code,
    string Channel,
    string? LanguageCode,
    string? Subject,
    string Body,
    bool IsActive,
    bool IsOwn,
    bool OverridesDefault,
    string Category,
    bool Editable);
