using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// One verification of the chain, recorded so the verdict is KEPT not just returned.
/// </summary>
[Table("AuditChainRuns", Schema = CoreTables.Schema)]
public class AuditChainRun
{
    [Key]
    public long Id { get; set; }

    public DateTime StartedAtUtc { get; set; }

    /// <summary>
    /// Null while the run is still going.
    /// </summary>
    public DateTime? FinishedAtUtc { get; set; }

    /// <summary>Nightly | Manual.</summary>
    public string Trigger { get; set; } = null!;

    /// <summary>
    /// Null when no person triggered the run.
    /// </summary>
    public Guid? TriggeredBy { get; set; }

    public string? Mode { get; set; }

    /// <summary>Sealed rows checked by this run.</summary>
    public long RowsChecked { get; set; }

    /// <summary>Rows inserted before sealing, not checked by this run's proof. A count, not a verdict.</summary>
    public long UnsealedBefore { get; set; }

    /// <summary>
    /// Null when the run did not count genesis rows.
    /// </summary>
    public long? GenesisRowsChecked { get; set; }

    /// <summary>
    /// The range asked for, which may be null. FirstEventId and LastEventId hold what was reached.
    /// </summary>
    public long? FromEventId { get; set; }

    public long? ToEventId { get; set; }

    public long? FirstEventId { get; set; }

    public long? LastEventId { get; set; }

    /// <summary>The final hash the verification reached.</summary>
    public string? LastHash { get; set; }

    /// <summary>
    /// The verdict.
    /// </summary>
    public bool Ok { get; set; }

    /// <summary>
    /// The count of AuditChainFinding rows recorded under this run.
    /// </summary>
    public int Findings { get; set; }

    /// <summary>The event a break was found at.</summary>
    public long? BrokenEventId { get; set; }

    /// <summary>
    /// Null together with BrokenEventId when no break was found.
    /// </summary>
    public string? BrokenReason { get; set; }
}
