/*
 * Setting key strings for dunning and tax-inclusive pricing, and DefaultGraceDays, an integer
 * constant of 30 days beside the grace-days key.
 */
namespace Alnotra.Core.Data.Billing;

/// <summary>Setting keys for billing and tax.</summary>
public static class BillingSettings
{
    public const string DunningEnabled = "billing.dunning.enabled";
    public const string ReadOnlyGraceDays = "billing.dunning.readOnlyGraceDays";
    public const string PricesInclusive = "tax.pricesInclusive";
    public const int DefaultGraceDays = 30;
}
