namespace Alnotra.Messaging.Entities;

/// <summary>
/// One <i>(provider credential, channel, usage date)</i> cross-checked against the provider's
/// own reported spend for that day — the safety net under per-message capture.
/// <see cref="ProviderUnits"/>/<see cref="ProviderAmount"/> are what the provider claims,
/// <see cref="LedgerUnits"/>/<see cref="LedgerAmount"/> are what was billed here.
/// </summary>
public class UsageReconciliation
{
    public long UsageReconciliationId { get; set; }
    public int ProviderAccountId { get; set; }
    public string ProviderCode { get; set; } = null!;

    /// <summary>The calendar day this compares, by the provider's own reporting clock.</summary>
    public DateTime UsageDateUtc { get; set; }
    public string Channel { get; set; } = null!;

    /// <summary><c>ANY</c> where the provider exposes no category for the usage.</summary>
    public string CategoryCode { get; set; } = "ANY";
    /// <summary>
    /// Compared with LedgerUnits for the same account, channel, day and category. ProviderUnits
    /// 1,200 against LedgerUnits 1,180 is a 20-unit gap.
    /// </summary>
    public int ProviderUnits { get; set; }
    /// <summary>
    /// Nullable while LedgerAmount is not, so any amount comparison must allow for a missing
    /// provider figure.
    /// </summary>
    public decimal? ProviderAmount { get; set; }
    public int LedgerUnits { get; set; }
    public decimal LedgerAmount { get; set; }
    public bool HasDiscrepancy { get; set; }
    public string? AcknowledgedNote { get; set; }
    public Guid? AcknowledgedByUserId { get; set; }
    public DateTime? AcknowledgedAtUtc { get; set; }
    public DateTime GeneratedAtUtc { get; set; }
}
