namespace Alnotra.Core.Data.Billing;

/// <summary>The upstream system's health against the rate table. Nothing here is recorded or
/// drives a decision: no Alnotra transaction admits or converts a currency, so every finding is
/// an advisory for the person owning the mirror. <see cref="Healthy"/> means no posture row
/// would raise a banner.</summary>
/// <param name="MissingRate">Live plans priced in a currency with no rate row at all.</param>
/// <param name="StaleRate">Live plans whose currency conversions no rate still covers as of
/// <see cref="MaxRateAgeDays"/> ago, tagged with the currency's freshest row.</param>
/// <param name="NoPlanPrices">Upstream billing profiles whose currency prices no live plan, so
/// nothing can be invoiced in it.</param>
/// <param name="InactiveInUse">Currencies an upstream billing profile still uses, tagged with
/// the count, though the admitted currency set no longer admits them.</param>
/// <param name="MaxRateAgeDays">The staleness horizon, so the page words it without a second
/// constant.</param>
public sealed record CurrencyPosture(string BaseCurrency,
    IReadOnlyList<string> MissingRate,
    IReadOnlyList<(string Currency, DateOnly LastUpdated)> StaleRate,
    IReadOnlyList<string> NoPlanPrices,
    IReadOnlyList<(string Currency, int Profiles)> InactiveInUse,
    int MaxRateAgeDays)
{
    /// <summary>
    /// True only when all four finding lists are empty; BaseCurrency and MaxRateAgeDays play no
    /// part. A finding list added to the record has to be added to this check too, or its entries
    /// would still leave Healthy true.
    /// </summary>
    public bool Healthy => MissingRate.Count == 0 && StaleRate.Count == 0 && NoPlanPrices.Count == 0 && InactiveInUse.Count == 0;
}
