using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// The working score — one row per customer, the surface the 360 and the productivity views
/// read.
/// </summary>
[Table("TenantHealthScores", Schema = CoreTables.Schema)]
public class TenantHealthScore
{
    /// <summary>
    /// One row per tenant, overwritten on each computation and dated by ComputedAtUtc.
    /// </summary>
    public Guid TenantId { get; set; }
    public byte Score { get; set; }
    /// <summary>
    /// Band is computed from the score; HealthState is set by the team, so the two can disagree.
    /// </summary>
    public TenantHealthBand Band { get; set; }

    /// <summary>Component scores, showing which one is driving the band.</summary>
    public byte ActivityScore { get; set; }

    public byte PaymentScore { get; set; }
    public byte TicketScore { get; set; }
    public byte UsageScore { get; set; }

    /// <summary>The team-set lifecycle state, beside the computed band.</summary>
    public TenantHealthState HealthState { get; set; } = TenantHealthState.Healthy;

    /// <summary>The reason for the state.</summary>
    public string? StateDetail { get; set; }

    /// <summary>
    /// Dates HealthState, apart from ComputedAtUtc, which dates the score.
    /// </summary>
    public DateTime? StateChangedAtUtc { get; set; }

    /// <summary>The full breakdown of the score.</summary>
    public string? DetailsJson { get; set; }

    public DateTime ComputedAtUtc { get; set; }
}
