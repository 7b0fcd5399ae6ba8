/*
 * Defines the record for one inbound gateway webhook as it arrived, with its body and signature
 * header kept as strings.
 */
using System;

namespace Alnotra.Payments.Services;

public sealed class PaymentWebhookInbox
{
    /// <summary>One inbound webhook as it arrived.</summary>
    public sealed record Arrival(
        Guid? GatewayAccountId,
        Guid? TenantId,
        string Provider,
        string RawBody,
        string? SignatureHeader,
        string? SourceIp,
        string? ProviderEventName);
}
