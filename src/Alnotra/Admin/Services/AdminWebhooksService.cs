/*
 * Immutable records shaping admin views of webhook subscriptions and their individual delivery
 * attempts, compared by value rather than by reference.
 */
using Alnotra.Core.Common.Enums;

namespace Alnotra.Admin.Services;

public sealed record SubscriptionRow(
    Guid Id,
    string Product,
    string Url,
    IReadOnlyList<string> Events,
    bool IsActive,
    DateTime CreatedAtUtc,
    DateTime? LastDeliveryUtc,
    WebhookDeliveryStatus? LastStatus,
    int Failed24h,
    int Succeeded24h,
    string Health);

/// <summary>
/// Each row describes one delivery attempt; Attempt is a byte, so it holds values from 0 to 255.
/// </summary>
public sealed record DeliveryRow(
    long Id,
    DateTime AtUtc,
    string EventType,
    Guid EventId,
    byte Attempt,
    WebhookDeliveryStatus Status,
    short? ResponseStatus,
    int? DurationMs,
    string? Snippet,
    DateTime? NextAttemptAtUtc);
