namespace Alnotra.Core.Data.Entities;

/// <summary>
/// A plan of a product: its name and how its price follows the quantity bought.
/// </summary>
public class Plan
{
    public string Name { get; set; } = null!;
    public PricingModel PricingModel { get; set; } = PricingModel.Flat;

    /// <summary>What one unit is called, e.g. "rooms"; null reads as "units".</summary>
    public string? UnitLabel { get; set; }

    /// <summary>Units the base price already covers.</summary>
    public int IncludedUnits { get; set; }
    public int? MinUnits { get; set; }
    public int? MaxUnits { get; set; }
}
