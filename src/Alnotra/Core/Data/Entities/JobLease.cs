using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// Fleet exclusion for shared-data writers - one lease per job, scoped by name.
/// </summary>
[Table("JobLeases", Schema = CoreTables.Schema)]
public class JobLease
{
    [Key]
    public string JobName { get; set; } = null!;
    /// <summary>
    /// The instance currently holding the lease.
    /// </summary>
    public string HolderId { get; set; } = null!;
    public DateTime AcquiredAtUtc { get; set; }

    /// <summary>
    /// The lease lapses at this instant unless renewed.
    /// </summary>
    public DateTime ExpiresAtUtc { get; set; }
    /// <summary>
    /// Row version stamp.
    /// </summary>
    public byte[] RowVer { get; set; } = null!;
}
