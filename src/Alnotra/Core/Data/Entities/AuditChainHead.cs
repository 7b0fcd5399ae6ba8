using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// Tamper-evidence for the audit trail: the head of the hash chain over AuditEvents.
/// The writer stamps the previous row's hash onto each new row.
/// </summary>
[Table("AuditChainHead", Schema = CoreTables.Schema)]
public class AuditChainHead
{
    /// <summary>Always 1: the singleton the writer locks for the duration of a seal.</summary>
    [Key]
    public byte Id { get; set; } = 1;

    /// <summary>The hash the next sealed row chains from. Empty = nothing sealed yet.</summary>
    public string LastHash { get; set; } = "";

    /// <summary>How many rows carry a hash. Informational; nothing trusts it.</summary>
    public long SealedCount { get; set; }

    /// <summary>
    /// Changes whenever LastHash advances, so it dates the latest seal.
    /// </summary>
    public DateTime UpdatedAtUtc { get; set; }
}
