using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Entities;

// ───────────────────────── UptimeProbe ─────────────────────────
// One monitored URL per Component. ComponentId is the seed link to the
// curated status page; Components are not auto-created so operators stay in
// control of which services generate public incidents.
//
// HTTP probe: GET (or HEAD) the URL with a cancellation timeout. Pass
// iff (a) the response status equals ExpectedStatus, (b) the body, when
// ExpectedText is non-null, contains that substring.
//
// Sustained-failure debounce: a single failure does NOT open an incident.
// The runner accumulates ConsecutiveFailures and FirstFailureAtUtc; only when
// the count reaches FailuresToOpen does it open a component-level incident
// with OpenImpact. Recovery uses the symmetric SuccessesToResolve threshold.

public class UptimeProbe
{
    public int Id { get; set; }

    // Required: which Component this probe drives. One probe per component in
    // v1 (UI rejects duplicates). Each (Org, Service) gets its own component.
    public int ComponentId { get; set; }

    public string Name { get; set; } = null!;
    public string Url { get; set; } = null!;
    /// <summary>
    /// HEAD responses carry no body under HTTP, so pairing HEAD with a non-null ExpectedText leaves
    /// the text check nothing to search.
    /// </summary>
    public string Method { get; set; } = "GET"; // GET or HEAD
    public short ExpectedStatus { get; set; } = 200;
    public string? ExpectedText { get; set; } // null = status-only probe
    /// <summary>
    /// Stored as a byte, so no probe can wait longer than 255 seconds for a response.
    /// </summary>
    public byte TimeoutSeconds { get; set; } = 10;
    public short IntervalMinutes { get; set; } = 5;

    // Sustained-failure gate. This avoids paging ops on a single network blip.
    public byte FailuresToOpen     { get; set; } = 3;  // consecutive failures
    /// <summary>
    /// With the defaults, resolving takes two passing attempts in a row, which is roughly one
    /// interval after the first success.
    /// </summary>
    public byte SuccessesToResolve { get; set; } = 2;  // consecutive successes

    // What impact to set on the auto-opened incident. Defaults to Outage —
    // bumping to DegradedPerformance for a slow-but-up gateway is the common case.
    public IncidentImpact OpenImpact { get; set; } = IncidentImpact.Outage;

    // Counters advanced by the runner. Reset on transition.
    public int ConsecutiveFailures { get; set; }
    public int ConsecutiveSuccesses { get; set; }
    public DateTime? FirstFailureAtUtc { get; set; }
    public DateTime? FirstSuccessAtUtc { get; set; }

    // Snapshot of the most recent attempt — drives the dashboard.
    public DateTime? LastCheckedAtUtc { get; set; }
    /// <summary>
    /// Null means the probe has not been checked yet, which is different from a failed check.
    /// </summary>
    public bool? LastOk { get; set; }
    public short? LastStatusCode { get; set; }
    public int? LastLatencyMs { get; set; }
    public string? LastError { get; set; }

    // DB-only breadcrumb: the auto-opened incident id while it's open. Forward
    // reference to StatusIncident — enforced loosely (no FK to avoid a migration
    // dependency chain on a column that just denormalises "what we last opened").
    public int? OpenIncidentId { get; set; }

    // When the next scan should pick this probe up. The runner sweeps probes
    // whose IsActive=1 and NextCheckAtUtc <= now. Set at insert to UTC_TIMESTAMP
    // so a freshly-added probe runs on the next scan instead of waiting a full
    // interval — an operator who clicks "Add probe" expects after-the-fact
    // feedback inside a minute or so, not at the +5m mark. The runner bumps
    // NextCheckAtUtc = now + IntervalMinutes after every attempt.
    public DateTime? NextCheckAtUtc { get; set; }

    public bool IsActive { get; set; } = true;
    public DateTime CreatedAtUtc { get; set; }
    public Guid? CreatedBy { get; set; }
    public DateTime? UpdatedAtUtc { get; set; }
    public Guid? UpdatedBy { get; set; }
    public byte[]? RowVer { get; set; }
}
