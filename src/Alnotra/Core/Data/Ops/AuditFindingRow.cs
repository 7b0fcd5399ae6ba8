using System;

namespace Alnotra.Core.Data.Ops;

/// <summary>
///     Read-only view of one <c>RecordRespectResult</c> row.
/// </summary>
/// <param name="RunId">Owning run id.</param>
/// <param name="EventId">Audit event id.</param>
/// <param name="Outcome">close/blocked/hold.</param>
/// <param name="Reason">respectStatus value.</param>
/// <param name="OccurredAtUtc">When the run was recorded.</param>
/// <param name="Action">Action verb.</param>
/// <param name="EntityType">Entity type.</param>
/// <param name="EntityId">Entity id.</param>
public sealed record AuditFindingRow(
    long RunId,
    long EventId,
    string Outcome,
    string? Reason,
    DateTime? OccurredAtUtc,
    string Action,
    string? EntityType,
    string? EntityId);
