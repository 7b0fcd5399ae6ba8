/*
 * Defines the result of authenticating a webhook and one parsed provider event, plus an inbound
 * kind constant and an optional reported price.
 */
namespace Alnotra.Messaging.Communication;

public sealed record WebhookAuthResult(bool IsAuthentic, string? Refusal);

public sealed record WebhookEventItem(
    string Kind,
    string ProviderMessageId,
    string? FromAddress,
    string? Body,
    DateTime? EventTimestamp,
    string? ErrorCode,
    string? ErrorText,
    string? BillableCategory,
    bool? IsBillable,
    string? RawStatus = null)
{
    public const string InboundKind = "inbound";
    public decimal? ReportedPrice { get; init; }
}
