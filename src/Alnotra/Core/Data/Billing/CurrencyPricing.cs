/*
 * Pairs a currency code with an optional rate, which may stay null.
 */
namespace Alnotra.Core.Data.Billing;

public sealed class CurrencyPricing
{
    public string Currency { get; set; } = default!;
    public decimal? Rate { get; set; }
}
