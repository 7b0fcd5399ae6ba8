namespace Alnotra.Payments.Abstractions;

/// <summary>
/// The payment providers that can be wired as a processing account's
/// provider — the single source of truth for which names are valid,
/// shared by the Ledger (for validation) and the Engine's registry
/// (whose provider bindings must match, checked at startup).
/// </summary>
public static class GatewayProviders
{
    public const string Razorpay = "Razorpay";
    public const string PayU = "PayU";
    public const string Simulated = "Simulated";

    /// <summary>
    /// Case-insensitive, so "razorpay" passes IsValid and Normalize turns it into "Razorpay".
    /// Normalize returns an unknown name unchanged, so validate first.
    /// </summary>
    public static readonly IReadOnlySet<string> All = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
    {
        Razorpay,
        PayU,
        Simulated
    };

    /// <summary>
    /// Null returns false rather than throwing.
    /// </summary>
    public static bool IsValid(string? value) => value is not null && All.Contains(value);

    /// <summary>Canonical casing for a value, or the value unchanged.</summary>
    public static string Normalize(string value) =>
        All.FirstOrDefault(v => string.Equals(v, value, StringComparison.OrdinalIgnoreCase)) ?? value;
}
