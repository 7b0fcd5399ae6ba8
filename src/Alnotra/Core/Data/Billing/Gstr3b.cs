/*
 * Immutable period summary of per-category tax lines, inter-state unregistered rows and document
 * counts.
 */
namespace Alnotra.Core.Data.Billing;

public sealed record Gstr3b(
      DateOnly From
    , DateOnly To
    , Gstr3bLine Outward
    , Gstr3bLine ZeroRated
    , Gstr3bLine NilExempt
    , Gstr3bLine NonGst
    , Gstr3bLine CreditNotes
    , IReadOnlyList<Gstr3bInterState> InterStateUnregistered
    , int Invoices
    , int Notes)
{
    /// <summary>
    /// IGST sums the outward and zero-rated lines, while CGST and SGST come from the outward line
    /// only.
    /// </summary>
    public decimal Igst => Outward.Igst + ZeroRated.Igst;
    public decimal Cgst => Outward.Cgst;
    public decimal Sgst => Outward.Sgst;
}
