/*
 * One retention run as a flat record: its source, product, optional workspace, mode, dry-run flag,
 * status, timings, row total, outcome lines and any error.
 */
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Content;

public sealed record RetentionRunRow(
    long Id, RetentionRunSource Source, string Product, Guid? TenantId, RetentionRunMode Mode, bool DryRun,
    RetentionRunStatus Status, DateTime RequestedAtUtc, DateTime? StartedAtUtc, DateTime? FinishedAtUtc,
    int TotalRows, bool OutOfTime, IReadOnlyList<RetentionRunLine> Lines, string? Error, Guid? RequestedBy);
