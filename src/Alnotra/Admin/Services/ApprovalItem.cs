/*
 * Immutable record holding one approval request's action, optional amount, status, requester,
 * request time and optional tenant.
 */
namespace Alnotra.Admin.Services;

using Alnotra.Core.Data.Entities;

public sealed record ApprovalItem(
    Guid RequestId, string Action, string Summary, decimal? Amount,
    ApprovalStatus Status, Guid RequestedBy, string RequestedByName,
    DateTime RequestedAtUtc, Guid? TenantId);
