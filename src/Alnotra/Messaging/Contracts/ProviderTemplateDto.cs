/*
 * Immutable record describing a provider template with its account, status, variable and button
 * counts, and timestamps.
 */
namespace Alnotra.Messaging.Contracts;

/// <summary>
/// The trailing three parameters default to null, so positional construction may omit them.
/// </summary>
public sealed record ProviderTemplateDto(
    int ProviderTemplateId,
    int ProviderAccountId,
    string AccountName,
    string Channel,
    string TemplateName,
    string LanguageCode,
    string CategoryCode,
    string StatusCode,
    string HeaderFormat,
    int VariableCount,
    int? DerivedBodyVariableCount,
    int ButtonParameterCount,
    DateTime? WithdrawnAt,
    DateTime? SyncedAt,
    string? BodyText,
    Guid? AccountTenantId = null,
    short? AccountProductId = null,
    string? ProviderTemplateKey = null);
