/*
 * Immutable taxable value with its IGST, CGST and SGST amounts for one category.
 */
namespace Alnotra.Core.Data.Billing;

public sealed record Gstr3bLine(decimal Taxable, decimal Igst, decimal Cgst, decimal Sgst);
