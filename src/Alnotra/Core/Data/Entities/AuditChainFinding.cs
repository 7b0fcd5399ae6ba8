using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// One anomaly a verification found: a row the proof could not establish.
/// </summary>
[Table("AuditChainFindings", Schema = CoreTables.Schema)]
public class AuditChainFinding
{
    [Key]
    public long Id { get; set; }

    /// <summary>The verification that recorded it.</summary>
    public long RunId { get; set; }

    /// <summary>The AuditEvent the finding is about.</summary>
    public long EventId { get; set; }

    /// <summary>Missing | StoredRedacted | AddedAfterSealing | HashMismatch | Inconsistent.</summary>
    public string Outcome { get; set; } = null!;

    /// <summary>The reason, within the outcome, in words an auditor reads.</summary>
    public string? Reason { get; set; }

    /// <summary>CONTEXT copied off the row, so a report reads without re-querying what
    /// may no longer exist.</summary>
    public DateTime? OccurredAtUtc { get; set; }

    /// <summary>
    /// Copied at finding time; the event row may since have changed or gone.
    /// </summary>
    public string? Action { get; set; }
    public string? EntityType { get; set; }
    public string? EntityId { get; set; }
}
