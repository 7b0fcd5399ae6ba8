
/*
 * Pairs a product and plan name with a price and breakdown, either of which may be null.
 */
namespace Alnotra.Core.Data.Plans;

public sealed record BundleQuoteLine(
    string Product,
    string Plan,
    decimal? Price,
    PriceBreakdown? Breakdown);
