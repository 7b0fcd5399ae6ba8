using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// One recorded observation of one ticklist item against one drill, and its verdict.
/// </summary>
[Table("RestoreDrillAssertions", Schema = CoreTables.Schema)]
public class RestoreDrillAssertion
{
    [Key]
    public long Id { get; set; }

    /// <summary>
    /// The RestoreDrill this observation belongs to.
    /// </summary>
    public long DrillId { get; set; }

    /// <summary>The catalogue check this observation is for.</summary>
    public string CheckCode { get; set; } = null!;

    /// <summary>Copied from the catalogue item at run time, so a later catalogue edit cannot rewrite
    /// what a recorded verdict was actually measured against.</summary>
    public string Name { get; set; } = null!;

    /// <summary>
    /// What the check should show, kept beside Actual.
    /// </summary>
    public string Expected { get; set; } = null!;

    /// <summary>
    /// Null while still pending.
    /// </summary>
    public string? Actual { get; set; }

    /// <summary>NULL while still pending.</summary>
    public bool? Passed { get; set; }

    public string? Why { get; set; }
    public short SortOrder { get; set; }
    /// <summary>
    /// Null while pending; it is set together with Passed and CheckedBy.
    /// </summary>
    public DateTime? CheckedAtUtc { get; set; }
    public Guid? CheckedBy { get; set; }
}
