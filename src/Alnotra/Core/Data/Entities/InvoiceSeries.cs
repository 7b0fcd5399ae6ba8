using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// An invoice numbering series. Invoice numbers reach the customer and the tax portal,
/// so each document type has its own sequential run per financial year and never delivers
/// a number that was not consumed by exactly one issued document.
/// </summary>
public class InvoiceSeries
{
    public int Id { get; set; }
    /// <summary>
    /// The document type and financial year together pick the run. An invoice run and a credit-note
    /// run for the same year never share numbers.
    /// </summary>
    public BillingDocumentType DocumentType { get; set; }

    /// <summary>Two-digit start–end year, such as 2627 for 2026-27.</summary>
    public string FinancialYear { get; set; } = null!;
    public string Prefix { get; set; } = null!;
    /// <summary>
    /// Numbers are handed out only to issued documents, so a draft never advances this counter.
    /// That is why InvoiceNumber and CreditNoteNumber stay empty until issue.
    /// </summary>
    public int NextNumber { get; set; }
    public byte PadLength { get; set; }
    public bool IsActive { get; set; }
}

/// <summary>A bill issued to an organisation.</summary>
public class Invoice
{
    public Guid Id { get; set; }
    /// <summary>
    /// Null until the invoice is issued and takes a number from its series.
    /// </summary>
    public string? InvoiceNumber { get; set; }
    public int? SeriesId { get; set; }
    public Guid OrganisationId { get; set; }
    public Guid? TenantId { get; set; }
    public Guid? SubscriptionId { get; set; }
    public InvoiceType InvoiceType { get; set; }
    public InvoiceStatus Status { get; set; }
    public DateOnly InvoiceDate { get; set; }
    public DateOnly DueDate { get; set; }
    public string? SupplierGstin { get; set; }
    public short SupplierStateId { get; set; }
    public short PlaceOfSupplyStateId { get; set; }
    /// <summary>
    /// Under GST an inter-state supply carries IGST, while an intra-state one carries CGST plus
    /// SGST. The three amounts below follow that split.
    /// </summary>
    public bool IsInterState { get; set; }
    public string? BuyerLegalName { get; set; }
    public string? BuyerGstin { get; set; }
    public string? BuyerAddress { get; set; }
    public decimal SubTotal { get; set; }
    public decimal DiscountTotal { get; set; }
    public decimal TaxableValue { get; set; }
    public decimal CgstAmount { get; set; }
    public decimal SgstAmount { get; set; }
    public decimal IgstAmount { get; set; }
    public decimal RoundOff { get; set; }
    public decimal GrandTotal { get; set; }
    public decimal AmountPaid { get; set; }
    /// <summary>
    /// Amounts are in rupees unless CurrencyCode says otherwise. The Foreign* figures hold the
    /// other currency's values.
    /// </summary>
    public decimal AmountDue { get; set; }
    public Guid? PdfFileId { get; set; }
    public string? Irn { get; set; }
    public string? IrnAckNo { get; set; }
    public DateTime? IrnAckDateUtc { get; set; }
    public string? SignedQrCode { get; set; }
    public string? Notes { get; set; }
    public DateTime? IssuedAtUtc { get; set; }
    public Guid? IssuedBy { get; set; }
    public DateTime? VoidedAtUtc { get; set; }
    public string? VoidReason { get; set; }
    public DateTime CreatedAtUtc { get; set; }
    public Guid? CreatedBy { get; set; }
    public DateTime? UpdatedAtUtc { get; set; }
    public Guid? UpdatedBy { get; set; }
    public byte[] RowVer { get; set; } = null!;
    public string? ImportSource { get; set; }
    /// <summary>
    /// Defaults to rupees, so a row created without a currency is treated as INR and its foreign
    /// fields stay null.
    /// </summary>
    public string CurrencyCode { get; set; } = "INR";
    public decimal? ForeignTaxableValue { get; set; }
    public decimal? ForeignTaxAmount { get; set; }
    /// <summary>
    /// Holds a date rather than a timestamp, so a pause runs to a whole calendar day.
    /// </summary>
    public DateOnly? DunningPausedUntil { get; set; }
    public string? DunningPauseReason { get; set; }
    public DateTime? DunningEscalatedAtUtc { get; set; }
    public string? DunningEscalation { get; set; }
    public string? DunningDecision { get; set; }
    public DateTime? DunningDecidedAtUtc { get; set; }
    public Guid? DunningDecidedBy { get; set; }
    public string? DunningDecisionNote { get; set; }
    public DateTime? IssueNoticeSentAtUtc { get; set; }

    /// <summary>
    /// Snapshot: <c>true</c> when the linked plan's rate cards were
    /// VAT-inclusive at generation, so <see cref="Invoice.TaxableValue"/> is back-calculated behind
    /// the engine boundary and never consumed presentationally. Default <c>false</c>.
    /// </summary>
    public bool PricesIncludeTax { get; set; }

    /// <summary>
    /// Snapshot: the tax regime code applied to this invoice, nullable, for
    /// future Oman VAT in an additive migration. A typed column rather than a JSON value so the schema
    /// stays portable across SQLite and PostgreSQL.
    /// </summary>
    public string? TaxRegimeCode { get; set; }

    public decimal CreditApplied { get; set; }
    /// <summary>
    /// The deduction recorded against this invoice is what the TDS register is built from.
    /// </summary>
    public decimal TdsAmount { get; set; }
    public decimal? FxRate { get; set; }
    public decimal? ForeignCurrencyTotal { get; set; }
    public bool IsExport { get; set; }
    /// <summary>
    /// A letter of undertaking number for an export supplied without paying GST. It is blank for
    /// domestic invoices.
    /// </summary>
    public string? LutNumber { get; set; }
}

/// <summary>A line on an invoice.</summary>
public class InvoiceLine
{
    public Guid Id { get; set; }
    public Guid InvoiceId { get; set; }
    public short LineNo { get; set; }
    public string Description { get; set; } = null!;
    public string? SacCode { get; set; }
    public decimal Quantity { get; set; }
    public decimal UnitPrice { get; set; }
    public decimal Discount { get; set; }
    public decimal TaxableValue { get; set; }
    /// <summary>
    /// A percentage, so 18 means 18%, not 0.18.
    /// </summary>
    public decimal GstRatePercent { get; set; }
    public decimal CgstAmount { get; set; }
    public decimal SgstAmount { get; set; }
    public decimal IgstAmount { get; set; }
    public decimal LineTotal { get; set; }
    /// <summary>
    /// An inclusive service period, matching the inclusive ends that
    /// RevenueRecognitionService.Spread takes. Null on both ends for one-off lines.
    /// </summary>
    public DateOnly? PeriodFrom { get; set; }
    public DateOnly? PeriodTo { get; set; }
    public InvoiceLineSource? SourceType { get; set; }
    public string? SourceId { get; set; }
    public decimal? ForeignUnitPrice { get; set; }
    public decimal? ForeignDiscount { get; set; }
    public decimal? ForeignAmount { get; set; }
}

/// <summary>
/// A note against an issued invoice. These age more easily than an invoice — a cancelled booking, a wrong unit
/// count, a seat refund — and none of them changes what was billed: the invoice keeps its number for its life.
/// </summary>
public class CreditNote
{
    public Guid Id { get; set; }

    /// <summary>Empty until the note is issued, which is when it consumes a number from the series.</summary>
    public string? CreditNoteNumber { get; set; }
    /// <summary>
    /// Null until issue, like the number itself.
    /// </summary>
    public int? SeriesId { get; set; }

    public Guid InvoiceId { get; set; }
    public Guid OrganisationId { get; set; }

    /// <summary>The working date — the day whose calendar month the note value is reported against.</summary>
    public DateOnly NoteDate { get; set; }
    public CreditNoteReason Reason { get; set; }
    public string ReasonText { get; set; } = null!;
    /// <summary>
    /// These are the note's own values. The invoice's figures are left untouched, so the invoice
    /// keeps what it billed.
    /// </summary>
    public decimal TaxableValue { get; set; }
    public decimal CgstAmount { get; set; }
    public decimal SgstAmount { get; set; }
    public decimal IgstAmount { get; set; }
    public decimal Total { get; set; }

    public CreditNoteSettlement Settlement { get; set; }
    public CreditNoteStatus Status { get; set; }
    public Guid? PdfFileId { get; set; }
    public DateTime? IssuedAtUtc { get; set; }
    public Guid? IssuedBy { get; set; }

    public DateTime CreatedAtUtc { get; set; }
    public Guid? CreatedBy { get; set; }
    public DateTime? UpdatedAtUtc { get; set; }
    public Guid? UpdatedBy { get; set; }
    public byte[] RowVer { get; set; } = null!;
    public string? ImportSource { get; set; }
}

/// <summary>A recorded settlement against invoices.</summary>
public class BillingPayment
{
    public Guid Id { get; set; }
    public Guid OrganisationId { get; set; }
    public BillingGateway Gateway { get; set; }
    public string? GatewayOrderId { get; set; }
    public string? GatewayPaymentId { get; set; }
    public BillingPaymentMethod? Method { get; set; }
    public decimal Amount { get; set; }
    public decimal? GatewayFee { get; set; }
    public decimal? GatewayFeeTax { get; set; }
    public PaymentStatus Status { get; set; }
    public string? FailureCode { get; set; }
    public string? FailureReason { get; set; }
    public DateTime? PaidAtUtc { get; set; }
    public string? ReferenceNo { get; set; }
    public string? ReceiptNumber { get; set; }
    public Guid? RecordedBy { get; set; }
    public string? IdempotencyKey { get; set; }
    public decimal UnallocatedAmount { get; set; }
    public DateTime CreatedAtUtc { get; set; }
    public string? ImportSource { get; set; }
    public string CurrencyCode { get; set; } = "INR";
    public decimal? ForeignAmount { get; set; }
    public decimal? FxRate { get; set; }
    public byte Purpose { get; set; } = 1;
}

/// <summary>One payment applied to one invoice.</summary>
public class PaymentAllocation
{
    /// <summary>
    /// A payment covering several invoices has one row per invoice, each with its own share.
    /// </summary>
    public Guid PaymentId { get; set; }
    public Guid InvoiceId { get; set; }
    public decimal Amount { get; set; }
    public DateTime AllocatedAtUtc { get; set; }
}

/// <summary>
/// An escalation step: what to do once an invoice is this many days past due.
/// </summary>
public class DunningStep
{
    public int Id { get; set; }
    public short DaysFromDue { get; set; }
    public DunningAction Action { get; set; }
    public string? TemplateCode { get; set; }
    public bool IsActive { get; set; }
    public short? ProductId { get; set; }
}

/// <summary>A step having been applied to an invoice.</summary>
public class DunningNotice
{
    /// <summary>
    /// This class has no Id of its own. A notice is identified by the invoice it was applied to and
    /// the step.
    /// </summary>
    public Guid InvoiceId { get; set; }
    public int StepId { get; set; }
    public DateTime AppliedAtUtc { get; set; }
    /// <summary>
    /// Sent records the attempt, while DeliveryStatus carries what became of it for notices that
    /// are not retried.
    /// </summary>
    public bool Sent { get; set; }
    public string? Outcome { get; set; }

    /// <summary>Sent, failed or missing, for notices the automation does not retry.</summary>
    public string? DeliveryStatus { get; set; }
    public DateTime? DeliveredAtUtc { get; set; }
}
