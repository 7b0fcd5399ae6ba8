namespace Alnotra.Messaging.Entities;

/// <summary>
/// A template synced from the provider (AiSensy / Meta), holding the provider-side ID —
/// never templates authored locally.
/// </summary>
public class ProviderTemplate
{
    /// <summary>
    /// DerivedBodyVariableCount wins whenever it is set, even at 0. Derived 2 with VariableCount 3
    /// gives 2; Derived null with VariableCount 3 gives 3.
    /// </summary>
    public int BodyVariableCount => DerivedBodyVariableCount ?? VariableCount;
    public int ProviderTemplateId { get; set; }
    public int ProviderAccountId { get; set; }
    /// <summary>
    /// The initialiser only silences the nullable warning; a real channel must be assigned before
    /// the row is used.
    /// </summary>
    public string Channel { get; set; } = null!;

    /// <summary>Meta's template identifier (or AiSensy's equivalent) — what a send actually
    /// references.</summary>
    public string? ProviderTemplateKey { get; set; }

    public string? TemplateName { get; set; }

    /// <summary>Meta's own category (UTILITY / AUTHENTICATION / MARKETING) — a billing
    /// fact, distinct from Notification's internal Category.</summary>
    public string? CategoryCode { get; set; }

    /// <summary>Placeholder count — used to pad the ordered variable list.</summary>
    public int VariableCount { get; set; }

    /// <summary>
    /// The default uses an underscore (en_US), unlike the hyphenated BCP-47 tags callers give, so
    /// language matching must compare like with like.
    /// </summary>
    public string LanguageCode { get; set; } = "en_US";
    public string StatusCode { get; set; } = "PENDING";
    public string TemplateType { get; set; } = "TEXT";

    /// <summary>The whole <c>components</c> array from the provider's list response.
    /// Needed to know the header format and how many button parameters a template
    /// requires; Meta rejects a send that does not match both (#132018).</summary>
    public string? ComponentsJson { get; set; }

    /// <summary>The provider's own count of the template's dynamic text slots. When set it
    /// takes precedence over <see cref="VariableCount"/>.</summary>
    public int? DerivedBodyVariableCount { get; set; }

    /// <summary>Buttons that take a value when the message is sent.</summary>
    public int ButtonParameterCount { get; set; }

    /// <summary>What the template's header is: text, a document, an image, a video, a
    /// location, or nothing. Drives which send fields are required.</summary>
    public string HeaderFormat { get; set; } = "NONE";
    public DateTime? SyncedAt { get; set; }
    public DateTime? WithdrawnAt { get; set; }
    /// <summary>
    /// The initialiser only silences the nullable warning; the property holds nothing until
    /// something assigns it.
    /// </summary>
    public ProviderAccount ProviderAccount { get; set; } = null!;
}
