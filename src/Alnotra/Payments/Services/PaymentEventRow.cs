/*
 * Immutable row for one payment event and its publishing state.
 */
namespace Alnotra.Payments.Services;

public sealed record PaymentEventRow(
    long Id, Guid EventId, string EventType, DateTime OccurredAtUtc,
    DateTime? PublishedAtUtc, int Attempts, string? LastError);
