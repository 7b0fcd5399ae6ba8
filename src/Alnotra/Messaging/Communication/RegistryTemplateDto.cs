using System;

namespace Alnotra.Messaging.Communication;

/// <summary>
/// Lightweight DTO for rendering the template list.
/// </summary>
public sealed record RegistryTemplateDto(
    int ProviderTemplateId,
    int ProviderAccountId,
    string AccountName,
    Guid? AccountTenantId,
    short? AccountProductId,
    string Channel,
    string TemplateName,
    string ProviderTemplateKey,
    string? LanguageCode,
    string CategoryCode,
    string StatusCode,
    string? HeaderFormat,
    int VariableCount,
    int ButtonParameterCount,
    string? BodyText,
    DateTime? WithdrawnAt,
    int MappingCount);
