namespace Alnotra.Core.Data.Entities;

/// <summary>
/// Per-product rules for getting money to arrive where the inbound/outbound split requires it.
/// A null product is the default row; a product row overrides it.
/// </summary>
public class CollectionPolicy
{
    public int Id { get; set; }
    public short? ProductId { get; set; }
    /// <summary>
    /// Defaults to on, so a new policy row charges saved methods unless it is switched off.
    /// </summary>
    public bool AutopayEnabled { get; set; } = true;

    /// <summary>Days, relative to the due date, on which a failed charge is retried (comma-separated).</summary>
    public string RetryScheduleDays { get; set; } = "1,3,7";

    /// <summary>Refund requests at or above this amount require a second approver.</summary>
    public decimal RefundApprovalAbove { get; set; } = 10000m;

    /// <summary>
    /// Kept as a short holding a count of days, defaulting to 30.
    /// </summary>
    public short PaymentLinkValidDays { get; set; } = 30;
    public DateTime? UpdatedAtUtc { get; set; }
    public Guid? UpdatedBy { get; set; }
}
