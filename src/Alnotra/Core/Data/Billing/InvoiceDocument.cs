namespace Alnotra.Core.Data.Billing;

/// <summary>
/// The presentation model for one invoice — a plain, painter-free view of an
/// <see cref="InvoiceRecord"/>. Monetary amounts and rates are already-formatted display
/// strings so the renderer carries no tax or rounding logic of its own. Everything the
/// document needs about the seller and the buyer is denormalised onto the record, so rendering
/// needs no service, client or tenant lookup and a re-render months on reflects the invoice as
/// issued rather than today's profile.
/// </summary>
/// <param name="Title">"Tax Invoice" or "Transport Invoice" in the header.</param>
/// <param name="Number">Invoice number, e.g. INV-26028.</param>
/// <param name="Date">Issue date.</param>
/// <param name="Due">Payment due date.</param>
/// <param name="SupplierName">Legal name of the issuer.</param>
/// <param name="SupplierGstin">The issuer's GSTIN from its profile, or blank when not set.</param>
/// <param name="SupplierAddress">The issuer's address as issued, or blank when not set.</param>
/// <param name="BuyerName">The client's display name, or the frozen snapshot once the tenant is gone.</param>
/// <param name="BuyerGstin">The client's GSTIN as issued, or blank.</param>
/// <param name="BuyerAddress">The address frozen on the invoice at creation, or blank.</param>
/// <param name="PlaceOfSupply">State of supply, decisive for CGST/SGST versus IGST.</param>
/// <param name="Lines">The catalog lines in display order.</param>
/// <param name="Totals">The itemised total block as label/value pairs, already formatted.</param>
/// <param name="AmountInWords">The total reduced to words for a paying-in slip.</param>
/// <param name="Reference">Reference text copied from the timesheets, e.g. "P-30091-2, 31-May-2026".</param>
/// <param name="Notes">Free-form remarks.</param>
/// <param name="BankDetails">The issuer's payout bank account block. An empty value skips the section.</param>
/// <param name="EInvoice">Filed e-Invoice IRN and QR, or null when there is none.</param>
/// <param name="Declaration">The legally required closing statement, or null to omit it.</param>
/// <param name="SupplierIds">The seller's fixed registry identifiers (MSME, IEC, CIN), or null.</param>
/// <param name="Signatory">Who signs for the seller ("Authorised Signatory"), or null.</param>
/// <param name="PricesIncludeTax">True when the amounts on the invoice already include GST, so no
/// tax is added on top — the printed invoice must match what the client is charged.</param>
public sealed record InvoiceDocument(
    string Title, string Number, string Date, string Due,
    string SupplierName, string SupplierGstin, string SupplierAddress,
    string BuyerName, string BuyerGstin, string BuyerAddress, string PlaceOfSupply,
    IReadOnlyList<PdfLine> Lines, IReadOnlyList<(string Label, string Value)> Totals,
    string AmountInWords, string Reference, string Notes, string BankDetails,
    EInvoiceStamp? EInvoice = null, string? Declaration = null,
    string? SupplierIds = null, string? Signatory = null, bool PricesIncludeTax = false);

/// <summary>
/// The GST e-Invoice reference stamped on the invoice: the IRN the GSTN registry issued, its
/// acknowledgement, and the signed-QR payload. <see cref="Simulated"/> marks an IRN generated
/// locally when no GSP is wired — an audit mode, never a real filing.
/// </summary>
/// <param name="Irn">The 64-hex invoice reference number.</param>
/// <param name="AckNo">Acknowledgement number.</param>
/// <param name="AckDate">Acknowledgement date, as filed.</param>
/// <param name="SignedQr">The signed-invoice JWT carried in the QR code.</param>
/// <param name="Simulated">True when the IRN came from the local simulator, not a GSP.</param>
public sealed record EInvoiceStamp(
    string Irn, string AckNo, string AckDate, string SignedQr, bool Simulated);
