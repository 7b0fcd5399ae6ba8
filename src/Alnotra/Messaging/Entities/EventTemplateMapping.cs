namespace Alnotra.Messaging.Entities;

/// <summary>
/// Maps an event (language-neutral code) + channel + language to a provider template,
/// plus the ordered property→variable mapping for that template.
/// </summary>
public class EventTemplateMapping
{
    public int EventTemplateMappingId { get; set; }
    public Guid? TenantId { get; set; }
    public short? ProductId { get; set; }
    public string EventCode { get; set; } = null!;
    public string Channel { get; set; } = null!;
    public string LanguageCode { get; set; } = null!;
    /// <summary>
    /// ParameterMapJson index 0 fills {{1}}. A map of ["CustomerName","DueDate"] fills {{1}} and
    /// {{2}}, and the template's VariableCount pads a shorter list.
    /// </summary>
    public int ProviderTemplateId { get; set; }

    /// <summary>JSON array, positional — index 0 = placeholder {{1}}. Values are event
    /// payload property names, never free-typed constants.</summary>
    public string ParameterMapJson { get; set; } = "[]";

    /// <summary>An uploaded document or image, held by the provider.</summary>
    public int? HeaderMediaAssetId { get; set; }

    public string? HeaderMediaLinkToken { get; set; }

    /// <summary>The File module file backing an uploaded header asset.</summary>
    public Guid? HeaderMediaFileId { get; set; }

    public string? HeaderMediaUrl { get; set; }

    /// <summary>JSON array feeding the template's URL-button fillers.</summary>
    public string ButtonParameterMapJson { get; set; } = "[]";
    public bool RequireAllTokens { get; set; }

    /// <summary>The token that fills a text header.</summary>
    public string? HeaderTextToken { get; set; }
    /// <summary>
    /// Defaults to true, so a newly saved mapping takes part in sends unless it is switched off.
    /// </summary>
    public bool IsActive { get; set; } = true;
    public string? ValidationError { get; set; }
    public DateTime CreatedAt { get; set; }
    public DateTime? UpdatedAt { get; set; }
    public ProviderTemplate ProviderTemplate { get; set; } = null!;
    public ProviderMediaAsset? HeaderMediaAsset { get; set; }
}
