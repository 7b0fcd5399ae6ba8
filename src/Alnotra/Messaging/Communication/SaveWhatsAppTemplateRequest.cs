/*
 * Immutable request for saving a WhatsApp template; every field is required, and only
 * ProviderTemplateId and HeaderFormat accept null.
 */
namespace Alnotra.Messaging.Communication;

public sealed record SaveWhatsAppTemplateRequest(
    int? ProviderTemplateId,
    int ProviderAccountId,
    string TemplateName,
    string TemplateKey,
    string LanguageCode,
    string CategoryCode,
    string? HeaderFormat,
    string BodyText,
    int ButtonParameterCount,
    string StatusCode);
