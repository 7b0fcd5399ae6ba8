namespace Alnotra.Core.Data.Billing;

/// <summary>
/// GSTR-1 Table 6A — Invoices for Export.
/// </summary>
public sealed record ExportRow(
    string InvoiceNumber,
    DateOnly InvoiceDate,
    string BuyerName,
    string ExportType,
    string Currency,
    decimal? ForeignValue,
    decimal Rate,
    decimal Taxable,
    decimal Igst,
    decimal Total);
