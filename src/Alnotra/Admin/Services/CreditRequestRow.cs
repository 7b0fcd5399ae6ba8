/*
 * Immutable flat record for one credit request, with nullable approved amount, decision note and
 * decision time.
 */
namespace Alnotra.Admin.Services;

public sealed record CreditRequestRow(int Id, Guid TenantId, string Workspace, string ProductName, string Kind, decimal Requested, decimal? Approved, string Status, string? RequestNote, string? DecisionNote, DateTime RequestedAtUtc, DateTime? DecidedAtUtc, decimal Spendable);
