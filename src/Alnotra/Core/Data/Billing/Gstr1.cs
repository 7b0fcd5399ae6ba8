/*
 * Holds one period's GSTR-1 outward supply rows and computes their net taxable value.
 */
namespace Alnotra.Core.Data.Billing;

/// <summary>
/// GSTR-1 Part B — Outward Supplies.
/// </summary>
public sealed record Gstr1(
    DateOnly From,
    DateOnly To,
    IReadOnlyList<B2bRow> B2b,
    IReadOnlyList<B2cRow> B2c,
    IReadOnlyList<CreditNoteRow> CreditNotes,
    IReadOnlyList<SacRow> Sac,
    IReadOnlyList<ExportRow>? Exports = null)
{
    /// <summary>
    /// Null Exports count as no rows, and credit notes are subtracted: B2B 100, B2C 50, no exports
    /// and credit notes 30 give 120.
    /// </summary>
    public decimal TotalTaxable
        => B2b.Sum(r => r.Taxable) + B2c.Sum(r => r.Taxable)
         + (Exports ?? Array.Empty<ExportRow>()).Sum(r => r.Taxable)
         - CreditNotes.Sum(r => r.Taxable);
}
