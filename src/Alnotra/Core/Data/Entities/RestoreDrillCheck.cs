using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// CATALOGUE - one item on the restore drill's ticklist, editable rather than hard-coded:
/// each entry names the check and how to do it, so a second person can run one.
/// </summary>
[Table("RestoreDrillChecks", Schema = CoreTables.Schema)]
public class RestoreDrillCheck
{
    [Key]
    public int Id { get; set; }

    /// <summary>
    /// Assertions refer back by this Code as CheckCode, so changing it separates past verdicts from
    /// the item.
    /// </summary>
    public string Code { get; set; } = null!;
    public string Name { get; set; } = null!;
    public string HowTo { get; set; } = null!;
    public short SortOrder { get; set; }
    /// <summary>
    /// Defaults to true. A retired check stays for the verdicts that used it.
    /// </summary>
    public bool IsActive { get; set; } = true;
}
