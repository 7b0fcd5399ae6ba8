namespace Alnotra.Core.Data.Billing;

/// <summary>All ledger names the engine posts to.</summary>
public sealed record LedgerNames(
    string Sales,
    string OutputCgst,
    string OutputSgst,
    string OutputIgst,
    string RoundOff,
    string Bank,
    string TdsReceivable,
    string CustomerCredits,
    string DebtorsGroup,
    // Payment gateway charges.
    string GatewayCharges = "Payment Gateway Charges",
    // GST paid on purchases, input credit booked.
    string InputGst = "Input GST",
    // Collection gap written off.
    string BadDebts = "Bad Debts Written Off",
    string PartnerCommission = "Partner Commission",
    string TdsPayable = "TDS Payable - 194H");
