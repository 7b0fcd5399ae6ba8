using System;
using System.Collections.Generic;

namespace Alnotra.Messaging.Contracts;

/// <summary>
/// In-app test send DELIVERY READBACK — the per-case delivery-confirmed surface for the
/// authoring cutover. Once a controlled in-app test send has run, the admin
/// must be able to SEE per-recipient DELIVERY and READ state, not merely that a queue job
/// was issued.
///
/// Read-only projection: nothing is sent.
///
/// SCOPE — strict slice: a DISTINCT file from the shared authoring surface DTO.
/// </summary>
public sealed record InAppDeliveryReadbackDto(
    /// <summary>Alnotra <c>msg_notification_log.id</c> — proves the message item exists when &gt; 0.</summary>
    long NotificationLogId,
    /// <summary>Log status (queued | sending | sent | failed).</summary>
    string Status,
    /// <summary>Surfaced error detail on a failed/partial send; null on success.</summary>
    string? ErrorDetail,
    /// <summary>When the notification log row was queued (UTC).</summary>
    DateTime QueuedAtUtc,
    /// <summary>When the in-app items were materialised (UTC); null while queued.</summary>
    DateTime? SentAtUtc,
    /// <summary>DISTINCT recipients holding an in-app item — NOT the fan-out item count.</summary>
    int DeliveredCount,
    /// <summary>DISTINCT recipients that actually opened (read) the item.</summary>
    int ReadCount,
    /// <summary>One entry per distinct recipient that holds an in-app message for this log.</summary>
    IReadOnlyList<InAppDeliveryRowDto> Deliveries,

    // ---- derived verdict the page uses for the composer lock --------------
    /// <summary>Overall delivery verdict shown by the page (e.g. "confirmed", "pending", "failed").</summary>
    string Verdict);

/// <summary>
/// One staff recipient's DELIVERY state on the in-app channel (drill-down).
/// </summary>
public sealed record InAppDeliveryRowDto(
    /// <summary>Alnotra <c>msg_inapp_message.id</c> — the per-recipient row key.</summary>
    long InAppMessageId,
    /// <summary>Staff recipient.</summary>
    Guid UserId,
    /// <summary>Recipient display name.</summary>
    string FullName,
    /// <summary>When the item was materialised (UTC).</summary>
    DateTime CreatedAtUtc,
    /// <summary>Set only when the recipient actually opened it; null for delivered-but-unread.</summary>
    DateTime? ReadAtUtc,
    /// <summary>Dismissal timestamp — null until the recipient dismisses.</summary>
    DateTime? DismissedAtUtc);
