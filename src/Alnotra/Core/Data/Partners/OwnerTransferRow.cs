/*
 * Immutable positional record that carries one owner-transfer entry's fields, as returned by the
 * service's open-transfer and listing calls.
 */
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Partners;

public sealed record OwnerTransferRow(
    Guid Id,
    Guid PartnerId,
    Guid FromUserId,
    string From,
    Guid ToUserId,
    string To,
    string? Reason,
    OwnerTransferStatus Status,
    bool ByStaff,
    DateTime RequestedAtUtc,
    DateTime? CompletedAtUtc,
    Guid? ApprovalRequestId,
    string? ClosedReason
);
