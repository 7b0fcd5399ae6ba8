namespace Alnotra.Messaging.Entities;

/// <summary>
/// Platform-maintained default pricing for what the platform pays a message provider. Tenants
/// never read these. Never edited in place — an upsert closes the row it supersedes by setting
/// EffectiveToUtc and inserting a new row.
/// </summary>
public class ProviderCostRate
{
    public int ProviderCostRateId { get; set; }
    public string ProviderCode { get; set; } = null!;
    public int? ProviderAccountId { get; set; }
    public string Channel { get; set; } = null!;
    public string CategoryCode { get; set; } = null!;
    /// <summary>
    /// Cost of one UnitKind unit, in CurrencyCode.
    /// </summary>
    public decimal UnitCost { get; set; }
    public string CurrencyCode { get; set; } = "INR";
    public string UnitKind { get; set; } = null!;
    /// <summary>
    /// Together with EffectiveToUtc this forms the window the rate covers; because rows are never
    /// edited, past windows stay intact.
    /// </summary>
    public DateTime EffectiveFromUtc { get; set; }
    /// <summary>Null means the rate is current.</summary>
    public DateTime? EffectiveToUtc { get; set; }
    public string? Note { get; set; }
    public Guid? CreatedByPlatformStaffId { get; set; }
    public DateTime CreatedAt { get; set; }
}
