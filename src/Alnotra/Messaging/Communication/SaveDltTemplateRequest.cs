/*
 * Immutable request for saving a DLT template; LanguageCode and StatusCode default to null when
 * omitted.
 */
namespace Alnotra.Messaging.Communication;

public sealed record SaveDltTemplateRequest(
    int? ProviderTemplateId,
    int ProviderAccountId,
    string DltTemplateId,
    string TemplateName,
    string CategoryCode,
    string ApprovedText,
    string? LanguageCode = null,
    string? StatusCode = null);
