namespace Alnotra.Core.Data.Billing;

/// <summary>
/// Why an invoice is being written off.
/// The reasons are a fixed set so the write-off report can be sliced by them, and so a note
/// nobody can act on ("other") is clearly the minority.
/// </summary>
public static class WriteOffReasons
{
    /// <summary>The reasons, as (code, label) pairs.</summary>
    public static readonly IReadOnlyList<(string Code, string Label)> All =
    [
        ("uncollectible", "Uncollectible after dunning"),
        ("customer_closed", "Customer closed or unreachable"),
        ("disputed", "Disputed, not worth pursuing"),
        ("small_balance", "Small balance"),
        ("other", "Other"),
    ];

    /// <summary>The label stored for a code, or the raw value if it is not one of the fixed reasons.</summary>
    public static string Label(string code) => All.FirstOrDefault(x => x.Code == code).Label ?? code ?? "";
}
