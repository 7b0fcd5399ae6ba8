namespace Alnotra.Core.Data.Billing;

/// <summary>
/// LHDN's official cancellation-reason codes for a validated e-invoice.
///
/// <b>These are a fixed government list, not business configuration</b> — like the state
/// codes and the e-invoice document states, and unlike the dunning schedule. IRBM accepts
/// exactly these four codes on the cancel call, so a constant is right; an operator-editable
/// table would only invite a value LHDN rejects. The codes are therefore NAMED here so a
/// page binds to <see cref="All"/> rather than scattering <c>"2"</c> through markup.
/// </summary>
public static class EInvoiceCancelReasons
{
    /// <summary>
    /// These strings are the exact codes sent on the cancel call and the keys of All, so changing
    /// one changes what gets submitted.
    /// </summary>
    public const string Duplicate = "1";
    public const string DataEntryMistake = "2";
    public const string OrderCancelled = "3";
    public const string Other = "4";

    /// <summary>Code → the description submitted to LHDN.</summary>
    public static readonly IReadOnlyDictionary<string, string> All =
        new Dictionary<string, string>
        {
            [Duplicate] = "Duplicate",
            [DataEntryMistake] = "Data entry mistake",
            [OrderCancelled] = "Order cancelled",
            [Other] = "Other",
        };

    /// <summary>
    /// The null check must come first, because Dictionary.ContainsKey throws on a null key.
    /// Matching is exact, so " 1" is rejected.
    /// </summary>
    public static bool IsValid(string? code) => code is not null && All.ContainsKey(code);
}
