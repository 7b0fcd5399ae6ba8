using System;
using System.Collections.Generic;

namespace Alnotra.Messaging.Contracts;

/// <summary>
/// This root is intentionally read-only: callers may inspect accepted/targeted device counts,
/// windows-node inbox/read state, revoked device snapshots, and the verdict.
/// </summary>
public sealed record PushDeliveryReadbackDto(
    long NotificationLogId,
    string Status,
    string? ErrorDetail,
    DateTime QueuedAtUtc,
    DateTime? SentAtUtc,
    string? ProviderMessageId,
    int? AcceptedDeviceCount,
    int? TargetedDeviceCount,
    int WindowsInboxCount,
    int WindowsReadCount,
    IReadOnlyList<InAppDeliveryRowDto> WindowsDeliveries,
    IReadOnlyList<PushRevokedDeviceDto> RevokedDuringSend,
    string Verdict
);

/// <summary>
/// Snapshot of a device that was revoked during the send.
/// </summary>
public sealed record PushRevokedDeviceDto(
    long PushDeviceId,
    Guid UserId,
    string FullName,
    string Platform,
    string TokenSuffix,
    DateTime? RevokedAtUtc,
    string? RevokedReason
);
