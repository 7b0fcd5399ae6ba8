namespace Alnotra.Admin.Services;

/// <summary>
/// What Support records for a client's subscription bill — one tax deduction
/// at source and its certificate.
/// </summary>
public sealed class TdsForm
{
    /// <summary>
    /// Defaults to section 194J at a 10 percent rate; both stay editable per deduction.
    /// </summary>
    public string Section { get; set; } = "194J";

    /// <summary>The deduction rate, in percent.</summary>
    public decimal Rate { get; set; } = 10m;

    /// <summary>
    /// Entered directly, not computed from Rate here; at 10 percent, a 50,000 bill gives 5,000.
    /// </summary>
    public decimal Amount { get; set; }
    public DateOnly? DeductedOn { get; set; }

    /// <summary>The deduction certificate's reference.</summary>
    public string? Certificate { get; set; }

    public string? Notes { get; set; }
}

/// <summary>
/// The ledger names Support may set for the accounting entries of one
/// subscription bill.
/// </summary>
public sealed class LedgerForm
{
    /// <summary>
    /// Every name is optional; null means none was entered.
    /// </summary>
    public string? Sales { get; set; }
    public string? OutputCgst { get; set; }
    public string? OutputSgst { get; set; }
    public string? OutputIgst { get; set; }
    public string? RoundOff { get; set; }
    public string? Bank { get; set; }
    public string? TdsReceivable { get; set; }
    public string? CustomerCredits { get; set; }
    public string? DebtorsGroup { get; set; }
    public string? GatewayCharges { get; set; }
    public string? InputGst { get; set; }
    public string? BadDebts { get; set; }
    public string? PartnerCommission { get; set; }
    public string? TdsPayable { get; set; }
}
