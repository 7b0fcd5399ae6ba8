namespace Alnotra.Core.Data.Billing;

/// <summary>
/// The Income-tax Act sections a service provider sees these deductions under.
/// Kept as a fixed choice rather than free text: the section is what a Form 26Q row is reconciled against,
/// and a typo there sends the deduction into the "excess credit" pile, which is worse than not recording it at all.
/// </summary>
public static class TdsSections
{
    /// <summary>Section code to its label.</summary>
    public static readonly IReadOnlyDictionary<string, string> All = new Dictionary<string, string>(StringComparer.Ordinal)
    {
        ["194J"] = "194J — fees for professional or technical services",
        ["194C"] = "194C — payments to contractors",
        ["194H"] = "194H — commission or brokerage",
        ["194I"] = "194I — rent",
        ["194O"] = "194O — e-commerce operators",
        ["194Q"] = "194Q — purchase of goods",
        ["195"] = "195 — payments to non-residents",
        ["Other"] = "Other section",
    };
}
