namespace Alnotra.Messaging.Communication;

/// <summary>
/// Workspace-facing communication-credit behavior and presentation policy, bound from the
/// "Communication:Billing" configuration section.
/// </summary>
public sealed class CommunicationBillingSettings
{
    /// <summary>
    /// The colon is the configuration path separator, so this binds the Billing child of the
    /// Communication section.
    /// </summary>
    public const string SectionName = "Communication:Billing";

    public bool IsEnabled { get; set; } = true;
    public bool BlockOnInsufficientCredit { get; set; } = true;
    public decimal DefaultLowBalanceThreshold { get; set; } = 100.00m;
    /// <summary>
    /// Default of 12 hours between repeated low-balance alerts.
    /// </summary>
    public int LowBalanceAlertQuietHours { get; set; } = 12;
    public bool RequireRateCard { get; set; }

    /// <summary>Seat-admin self-service recharge: smallest accepted Amount, in RechargeCurrencyCode.</summary>
    public decimal MinimumRechargeAmount { get; set; } = 100.00m;

    /// <summary>
    /// Seat-admin self-service recharge: ISO currency code every manual-recharge transaction is
    /// denominated in.
    /// </summary>
    public string RechargeCurrencyCode { get; set; } = "INR";

    /// <summary>Seat-admin self-service recharge: optional preset amount buttons for the client UI, in <see cref="RechargeCurrencyCode"/>.</summary>
    public decimal[]? RechargePacks { get; set; }
}

/// <summary>
/// Settings of the communication billing sweep, bound from the "CommunicationBillingSweep"
/// configuration section.
/// </summary>
public sealed class CommunicationBillingSweepSettings
{
    public const string SectionName = "CommunicationBillingSweep";

    public bool ReconcileWallets { get; set; }

    public bool IsEnabled { get; set; } = true;

    /// <summary>
    /// Interval of the sweep, in minutes.
    /// </summary>
    public int IntervalMinutes { get; set; } = 5;

    /// <summary>
    /// Age in minutes after which a hold that is still unsettled counts as abandoned.
    /// </summary>
    public int StaleHoldMinutes { get; set; } = 30;
}
