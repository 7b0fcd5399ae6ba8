using System.Collections.Generic;

namespace Alnotra.Messaging.Communication;

/// <summary>An admin-drafted native-WhatsApp mapping, as submitted to the API.</summary>
/// <remarks>ParameterMapJson is a JSON object of body slot → SourceRef string.
/// ButtonParameterMapJson is a JSON array of URL button slots; the
/// legacy single-token draft fields are retained for callers that still draft one
/// header and one dynamic URL button deliberately. HeaderMediaUrl is a non-secret
/// public URL robot-send uploads once for a persistent IMAGE header.</remarks>
/// <param name="EventCode">The event this mapping serves.</param>
/// <param name="Channel">Messaging channel; only WHATSAPP resolves today.</param>
/// <param name="ParameterMapJson">the JSON body map, or null when none.</param>
/// <param name="ButtonParameterMapJson">JSON button slots, null when none.</param>
/// <param name="HeaderTextToken">legacy low-level draft input; ignored when ButtonParameterMapJson is present.</param>
/// <param name="HeaderMediaAssetId">pre-uploaded media handle, null when none.</param>
/// <param name="HeaderMediaLinkToken">SourceRef for the dynamic asset link.</param>
/// <param name="HeaderMediaUrl">non-secret public URL uploaded by robot-send.</param>
public sealed record EventTemplateMappingDraft(
    string EventCode,
    string Channel,
    string? ParameterMapJson,
    string? ButtonParameterMapJson,
    string? HeaderTextToken,
    int? HeaderMediaAssetId,
    string? HeaderMediaLinkToken,
    string? HeaderMediaUrl = null);

/// <summary>Structural issues in a draft mapping; empty means it can be approved.</summary>
/// <remarks>Errors block approval; warnings surface to the drafting admin without blocking.</remarks>
public sealed record MappingValidation(
    IReadOnlyList<string> Errors,
    IReadOnlyList<string> Warnings)
{
    /// <summary>True when the mapping has no structural errors.</summary>
    public bool IsValid => Errors.Count == 0;
}

/// <summary>The provider SEND shape the runner hands robot-send.</summary>
/// <remarks>Names the provider template by APPROVED name, never a channel key.
/// Parameter lists follow the mapping's declared slot order; HeaderFormat is
/// null when no header token resolved.</remarks>
/// <param name="TemplateName">the provider-approved template name.</param>
/// <param name="LanguageCode">the template language.</param>
/// <param name="ProviderTemplateKey">the PROVIDER_TEMPLATE asset to send with.</param>
/// <param name="BodyParameters">resolved body texts, index 0 first.</param>
/// <param name="HeaderText">the resolved header text token, else null.</param>
/// <param name="HeaderMediaIdentifier">provider media ref for an image header, else null.</param>
/// <param name="HeaderMediaLink">rendered link for a dynamic image asset, else null.</param>
/// <param name="HeaderFormat">TEXT or IMAGE, or null when no header.</param>
/// <param name="ButtonParameters">resolved selection refs, index 0 first.</param>
/// <param name="ProviderCategoryCode">the provider req_template_category, or null.</param>
public sealed record ResolvedTemplateSend(
    string TemplateName,
    string LanguageCode,
    string ProviderTemplateKey,
    IReadOnlyList<string> BodyParameters,
    string? HeaderText,
    string? HeaderMediaIdentifier,
    string? HeaderMediaLink,
    string? HeaderFormat,
    IReadOnlyList<string> ButtonParameters,
    string? ProviderCategoryCode);

/// <summary>Outcome of resolving one notification for one recipient.</summary>
/// <remarks>Send is present only when every required source resolved; Refusal
/// carries the first unresolved requirement otherwise. Exactly one is non-null.</remarks>
public sealed record TemplateResolution(
    ResolvedTemplateSend? Send,
    string? Refusal);
