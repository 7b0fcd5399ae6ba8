namespace Alnotra.Core.Data.Entities;

/// <summary>
/// One slab of a tiered or volume price. UpTo counts billable units; null is the open-ended last slab.
/// </summary>
public class PriceTier
{
    public int? UpTo { get; set; }
    public decimal UnitAmount { get; set; }
    public decimal FlatAmount { get; set; }
}
