/*
 * Records carrying a tenant's messaging gateway settings: the outgoing view exposes only whether
 * an API key exists, while the save request carries the key itself.
 */
using System.Collections.Generic;
using System.Text;

namespace Alnotra.Messaging.Contracts;

public sealed record TenantGatewayDto(
    bool UsesOwnAccount,
    string? DisplayName,
    string? BaseUrl,
    bool HasApiKey,
    string? WabaNumber,
    string? SmsSenderId,
    string? SmsEntityId,
    bool IsSuspended,
    string? SuspendedReason,
    IReadOnlyList<TenantApprovedTemplateDto> ApprovedTemplates);

public sealed record TenantApprovedTemplateDto(
    string TemplateName,
    string LanguageCode,
    string Channel,
    string CategoryCode,
    string StatusCode,
    int BodyVariableCount);

public sealed record SaveTenantGatewayRequest(
    string? DisplayName,
    string? BaseUrl,
    string? ApiKey,
    string? WabaNumber,
    string? SmsSenderId,
    string? SmsEntityId)
{
    /// <summary>
    /// Replaces the record's generated member printing, so ToString shows ApiKey masked; returning
    /// true tells ToString that members were written.
    /// </summary>
    private bool PrintMembers(StringBuilder builder)
    {
        builder.Append("DisplayName = ").Append(DisplayName);
        builder.Append(", BaseUrl = ").Append(BaseUrl);
        // A null key appends nothing, so the output shows whether a key was sent without revealing
        // it.
        builder.Append(", ApiKey = ").Append(ApiKey is null ? null : "***");
        builder.Append(", WabaNumber = ").Append(WabaNumber);
        builder.Append(", SmsSenderId = ").Append(SmsSenderId);
        builder.Append(", SmsEntityId = ").Append(SmsEntityId);
        return true;
    }
}
