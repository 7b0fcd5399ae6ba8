namespace Alnotra.Core.Data.Entities;

// ───────────────────────── UptimeProbeResult ─────────────────────────
// Append-only check log. The runner writes one row per probe attempt;
// CheckedAtUtc is the primary sort key for the recent-results pane.
// Retention is operator-driven (cleanup job can prune to e.g. 30 days).

public class UptimeProbeResult
{
    public long Id { get; set; }
    public int ProbeId { get; set; }
    public DateTime CheckedAtUtc { get; set; }
    public bool Ok { get; set; }
    public short? StatusCode { get; set; }
    /// <summary>
    /// Not nullable, so every attempt records a latency, including one that failed without a
    /// StatusCode.
    /// </summary>
    public int LatencyMs { get; set; }
    public string? Error { get; set; }
}
