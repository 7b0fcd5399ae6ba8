namespace Alnotra.Messaging.Contracts;

/// <summary>Detail of one quarantined inbound message.</summary>
public sealed record InboundMessageBodyDto(
    long InboundMessageId, string Body, string FromAddressMasked);

/// <summary>One dead-lettered notification demanding a manual call.</summary>
public sealed record UnresolvedMessageDto(
    long NotificationLogId, Guid TenantId, string TenantName, string Channel,
    string RecipientMasked, string ErrorDetail, DateTime QueuedAt,
    DateTime? ClaimedAtUtc, decimal HeldAmount, int LookupAttempts);

/// <summary>Operator accepts an unresolved message as sent, with a note.</summary>
public sealed record AcceptAsSentRequest(
    string Note);
