namespace Alnotra.Messaging.Entities;

/// <summary>
/// What one billable unit of a provider/channel costs — the buying side of the wallet.
/// NULL <c>TenantId</c> is the global list rate; a populated one a negotiated
/// tenant-specific rate. New rates are new rows with Effective From/To dates.
/// </summary>
public class CommunicationRateCard
{
    public int RateCardId { get; set; }
    public Guid? TenantId { get; set; }
    public short? ProductId { get; set; }
    public string ProviderCode { get; set; } = null!;
    public string Channel { get; set; } = null!;

    /// <summary>NULL matches any category.</summary>
    public string? CategoryCode { get; set; }

    /// <summary>
    /// Price of one unit in CurrencyCode. 1,000 units at 0.25 cost 250.00.
    /// </summary>
    public decimal UnitPrice { get; set; }
    public string CurrencyCode { get; set; } = "INR";

    /// <summary>
    /// <c>Provider</c> prices the provider's own unit; <c>BilledUnit</c> prices a channel
    /// whose provider exposes no such unit.
    /// </summary>
    public string UnitKind { get; set; } = null!;
    public DateTime EffectiveFromUtc { get; set; }
    /// <summary>
    /// Null leaves this rate without an end date. A replacement rate is a new row, not an edit of
    /// this one.
    /// </summary>
    public DateTime? EffectiveToUtc { get; set; }
    public DateTime CreatedAt { get; set; }
}
