/*
 * Immutable record describing one attempt to send a test message through a provider, with its
 * outcome, timing and error details.
 */
namespace Alnotra.Messaging.Contracts;

/// <summary>
/// The Dlr fields and DeliveredAtUtc default to null, so an attempt can be built without them.
/// </summary>
public sealed record TestAttemptDto(
    int AttemptNumber,
    string ProviderCode,
    string Outcome,
    int? HttpStatusCode,
    string? ErrorCode,
    string? ErrorDetail,
    string? ResponseSnapshot,
    int DurationMs,
    DateTime AttemptedAtUtc,
    string? DlrStatus = null,
    string? DlrErrorCode = null,
    string? DlrDetail = null,
    DateTime? DlrReceivedAtUtc = null,
    DateTime? DeliveredAtUtc = null);
