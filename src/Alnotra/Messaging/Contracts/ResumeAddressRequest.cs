namespace Alnotra.Messaging.Contracts;

/// <summary>
/// Request to re-enable a previously suppressed address. The
/// reason is captured on a NotificationSenderSuppression.ResumeAddress
/// AdminAction audit row.
/// </summary>
public sealed record ResumeAddressRequest(long SuppressedAddressId, string Reason);
