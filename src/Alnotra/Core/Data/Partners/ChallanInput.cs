namespace Alnotra.Core.Data.Partners;

/// <summary>A challan as keyed from its slip — what was paid, and the CIN the bank printed, which we cannot derive ourselves.</summary>
public sealed record ChallanInput(
    short FinancialYear, byte Quarter, string BsrCode, string ChallanSerial, DateOnly? DepositedOn,
    decimal Tax, decimal Surcharge, decimal Cess, decimal Interest, decimal Fee, decimal Others, string MinorHead, string Note);
