using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// An external record of the chain: a hash over PrevHash and every row hash in the range.
/// Where the head row is the chain's live tail, a checkpoint is a fixed step that can be
/// exported and kept off the live server.
/// </summary>
[Table("AuditChainCheckpoints", Schema = CoreTables.Schema)]
public class AuditChainCheckpoint
{
    [Key]
    public long Id { get; set; }

    public AuditCheckpointKind Kind { get; set; }

    /// <summary>
    /// First event the checkpoint covers; EventId is the last.
    /// </summary>
    public long FromEventId { get; set; }

    public long EventId { get; set; }

    /// <summary>
    /// The number of rows hashed into this checkpoint.
    /// </summary>
    public long RowsCovered { get; set; }

    /// <summary>
    /// The chain hash entering the range, so a checkpoint can be checked against the one before it.
    /// </summary>
    public string PrevHash { get; set; } = null!;

    public string Hash { get; set; } = null!;

    /// <summary>
    /// The verification run that produced it, if any.
    /// </summary>
    public long? RunId { get; set; }

    public DateTime CreatedAtUtc { get; set; }

    /// <summary>
    /// When the checkpoint was delivered, and where. Null = still local-only.
    /// </summary>
    public DateTime? ExportedAtUtc { get; set; }

    /// <summary>
    /// Set together with ExportedAtUtc, and only on a delivery.
    /// </summary>
    public string? ExportTarget { get; set; }

    /// <summary>
    /// A failed delivery attempt on this row, recorded beside the hash rather than over it:
    /// ExportedAtUtc/ExportTarget keep meaning "a package was delivered".
    /// </summary>
    public string? ExportError { get; set; }
}
