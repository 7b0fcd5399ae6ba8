namespace Alnotra.Messaging.Communication;

/// <summary>
/// Recharge packs: the amounts BSS offers for a top-up, and the names of the
/// sources an offer can come from.
/// </summary>
public sealed class RechargePackService
{
    /// <summary>
    /// These strings are the RechargeOffer.Source values, so changing one changes what callers
    /// receive.
    /// </summary>
    public const string FromProduct = "Product";
    public const string FromAlnotra = "Alnotra";
    public const string FromConfiguration = "Configuration";

    /// <summary>Highest amount a recharge pack may carry.</summary>
    public static readonly decimal MaximumAmount = 1000000m;
}
