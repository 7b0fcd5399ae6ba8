namespace Alnotra.Core.Data.Plans;

/// <summary>Outcome of one cycle run: how many subscriptions were renewed, ran
/// their trial out (converted), were cancelled at end of period, or expired with unpaid
/// pre-invoices.</summary>
public sealed record DueRunResult(int Renewed, int Converted, int Cancelled, int Expired);
