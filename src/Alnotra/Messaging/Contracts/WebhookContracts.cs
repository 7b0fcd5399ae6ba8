namespace Alnotra.Messaging.Contracts;

/// <summary>
/// Summary of one webhook event from a delivery provider. ReceivedAtUtc is always set, while
/// EventTimestampUtc and ProcessedAtUtc may be null. Replay eligibility is carried in CanReplay
/// rather than left for readers to infer from Status.
/// </summary>
public sealed record WebhookEventDto(
 long WebhookEventId,
 string ProviderCode,
 string? ProviderMessageId,
 string? PayloadKind,
 string Status,
 int AttemptCount,
 string? ProcessingError,
 System.DateTime? EventTimestampUtc,
 System.DateTime ReceivedAtUtc,
 System.DateTime? ProcessedAtUtc,
 bool CanReplay);

/// <summary>
/// Webhook event with sanitized raw payload (PII masked, truncated for safety).
/// Used by Trace and Diagnostics UIs to display raw event data without exposing sensitive information.
/// </summary>
public sealed record WebhookPayloadDto(
 long WebhookEventId,
 string? PayloadMasked,
 bool IsTruncated);

/// <summary>
/// Inbound SMS message DTO used by the API inbound endpoint, the inbound list/detail
/// endpoints, and the dashboard inbox. Declared once in the contracts layer so that the
/// API's source-generated JSON serialization (AppJsonContext) can resolve it explicitly.
/// </summary>
public sealed record InboundMessageDto(
	long InboundMessageId,
	System.Guid? TenantId,
	string? TenantName,
	string ProviderCode,
	string Channel,
	string FromAddressMasked,
	bool OptOutDetected,
	bool IsRead,
	System.DateTime? ReadAtUtc,
	long? InReplyToNotificationLogId,
	System.DateTime ReceivedAtUtc);
