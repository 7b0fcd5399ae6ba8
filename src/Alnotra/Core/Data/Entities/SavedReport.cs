using System;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// A saved partner report: a filter combination, an optional
/// cron schedule, and recipients. The run logic depends on the
/// report_run_log (last_run_at dedupe); in this portal the row lives here so
/// the UI + delivery worker share one source of truth.
/// </summary>
public class SavedReport
{
    public int Id { get; set; }
    /// <summary>
    /// Recipients are stored as emails in RecipientsJson, not as user IDs.
    /// </summary>
    public Guid OwnerUserId { get; set; }
    public string ReportType { get; set; } = default!;   // outcome | velocity | karma
    public string Name { get; set; } = default!;

    /// <summary>JSON filter params (SaveReportParams shape: same payload the Generate flow sends).</summary>
    public string ParamsJson { get; set; } = "{}";

    /// <summary>Standard 5-field cron (minute hour day month weekday); null = on-demand only.</summary>
    public string? ScheduleCron { get; set; }

    /// <summary>JSON string array of portal user emails (up to 5).</summary>
    public string? RecipientsJson { get; set; }

    /// <summary>
    /// Row-level instance guard for the cron-evaluation path: an evaluation
    /// is due iff next-occurrence &lt;= now AND COALESCE(last_run_at, created_at)
    /// &lt; next-occurrence, and last_run_at is stamped BEFORE generation so
    /// concurrent instances / late runs coalesce to exactly one run per window.
    /// Cron rows only: on-demand metadata saves must never advance this stamp.
    /// </summary>
    public DateTime? LastRunAtUtc { get; set; }

    public bool IsActive { get; set; } = true;
    /// <summary>
    /// Stands in for LastRunAtUtc until that is set, so the first window counts from creation. With
    /// cron "0 6 * * 1" (06:00 on Mondays), a report created on a Monday at 05:00 is due at 06:00
    /// that day.
    /// </summary>
    public DateTime CreatedAtUtc { get; set; }
    public Guid? CreatedBy { get; set; }
    public DateTime? UpdatedAtUtc { get; set; }
    public Guid? UpdatedBy { get; set; }
    public byte[] RowVer { get; set; } = default!;
}
