namespace Alnotra.Core.Data.Billing;

/// <summary>One row of GSTR-3B Table 3.1 (Outward Supplies and Inward RCM).</summary>
public sealed record Gstr3bLine(
    string Section,   // e.g. "3.1(a) Outward Taxable"
    string Nature,    // Taxable / Zero-Rated / Exempt / Nil
    decimal Taxable,
    decimal Igst,
    decimal Cgst,
    decimal Sgst,
    decimal Cess = 0m)
{
    /// <summary>
    /// Cess defaults to 0, so a row without it sums three heads, e.g. IGST 0 + CGST 9 + SGST 9 =
    /// 18.
    /// </summary>
    public decimal Tax => Igst + Cgst + Sgst + Cess;
}

/// <summary>One row of GSTR-3B Table 3.2 (inter-state supplies by place of supply).</summary>
public sealed record Gstr3bInterState(string PlaceOfSupply, decimal Taxable, decimal Igst);
