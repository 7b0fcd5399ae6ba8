namespace Alnotra.Core.Data.Plans;

/// <summary>
/// The central registry of human-operable capability controls — the single
/// place the toggles and switches are declared. The hold/platform-off codes,
/// flag keys, and event names defined here are literal strings that other
/// parts read, so they are never renamed once adopted.
/// </summary>
public static class CapabilityControls
{
    public static readonly CapabilityControl KashGenieShop = new(
        ProductCode: "KG",
        Capability: "shop",
        Label: "Online store",
        SwitchFeature: "kg.shop",
        HoldCode: "kg.shop.hold",
        PlatformFlag: "kg.shop.platform_off",
        HoldEvent: "shop.hold.changed",
        PlatformEvent: "shop.platform.changed");

    /// <summary>
    /// Every lookup below searches only this list, so a control declared above but left out of it
    /// is never found.
    /// </summary>
    public static readonly IReadOnlyList<CapabilityControl> All =
        [KashGenieShop];

    /// <summary>
    /// Product codes match ignoring case. This builds a new list each call, which is empty when no
    /// control matches.
    /// </summary>
    public static IReadOnlyList<CapabilityControl> ForProduct(string productCode) =>
        All.Where(c => string.Equals(
            c.ProductCode, productCode, StringComparison.OrdinalIgnoreCase)).ToList();

    /// <summary>
    /// Product and capability must both match, ignoring case; returns null when either does not.
    /// </summary>
    public static CapabilityControl? Find(string productCode, string capability) =>
        All.FirstOrDefault(c =>
            string.Equals(c.ProductCode, productCode, StringComparison.OrdinalIgnoreCase)
            && string.Equals(c.Capability, capability, StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// Matches the hold code only, never the platform-off code.
    /// </summary>
    public static CapabilityControl? ByHoldCode(string holdCode) =>
        All.FirstOrDefault(c =>
            string.Equals(c.HoldCode, holdCode, StringComparison.OrdinalIgnoreCase));
}
