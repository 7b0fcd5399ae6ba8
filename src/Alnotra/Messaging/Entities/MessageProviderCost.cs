namespace Alnotra.Messaging.Entities;

/// <summary>
/// What it cost to send one message — one row per NotificationLog row.
/// </summary>
public class MessageProviderCost
{
    public long MessageProviderCostId { get; set; }
    /// <summary>
    /// One cost row per NotificationLog row; pricing the same message twice would double-count its
    /// cost.
    /// </summary>
    public long NotificationLogId { get; set; }
    // Denormalized from NotificationLog for tenant/product aggregate reporting.
    public Guid TenantId { get; set; }
    public short? ProductId { get; set; }
    public string Channel { get; set; } = null!;
    public string ProviderCode { get; set; } = null!;
    public int? ProviderAccountId { get; set; }
    public string? CategoryCode { get; set; }
    public int Units { get; set; }
    /// <summary>
    /// UnitCost is null when no rate card row applied, which means "cost unknown, needs operator
    /// attention" — NOT "no charge."
    /// </summary>
    public decimal? UnitCost { get; set; }
    /// <summary>
    /// Non-nullable even when UnitCost is null, so check UnitCost before reading a zero Amount as
    /// free.
    /// </summary>
    public decimal Amount { get; set; }
    public string CurrencyCode { get; set; } = "INR";
    public string Source { get; set; } = "RateCard";
    public int? ProviderCostRateId { get; set; }
    /// <summary>
    /// True when the charge for this send was waived for the sender's tenant by a workspace
    /// exemption.
    /// </summary>
    public bool PaidByWorkspace { get; set; }
    public DateTime RecordedAtUtc { get; set; }
    public DateTime? ReportedAtUtc { get; set; }
}
