namespace Alnotra.Messaging.Communication;

/// <summary>
/// What BSS can sell one product for: the pack amounts, the minimum, and
/// where they come from. Source is "Product" when the product defines its
/// own packs, "Alnotra" when products share the established packs, and
/// "Configuration" when there is no product catalogue to read.
/// </summary>
public sealed record RechargeOffer(
    IReadOnlyList<RechargePackOffer> Packs,
    decimal MinimumAmount,
    string CurrencyCode,
    string Source);
