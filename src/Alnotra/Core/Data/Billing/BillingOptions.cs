namespace Alnotra.Core.Data.Billing;

/// <summary>
/// Configuration for the invoice lifecycle. Bind to the "Billing" section.
/// </summary>
public sealed class BillingOptions
{
    /// <summary>
    /// Changing this value moves every setting below to a different configuration section, so
    /// settings already stored under the old name would no longer be read and each property would
    /// keep the initial value it is given here.
    /// </summary>
    public const string Section = "Billing";

    /// <summary>Legal name of the supplier as printed on invoices.</summary>
    public string SupplierLegalName { get; set; } = "Example Vendor Pvt Ltd";

    /// <summary>
    /// Supplier GSTIN. Blank before the entity is registered — the supplier block simply omits it.
    /// </summary>
    public string SupplierGstin { get; set; } = "";

    /// <summary>
    /// GST state code of the supplier (2 digits). Drives CGST+SGST versus IGST: a sale inside this
    /// state is intra-state. Defaults to 23, Madhya Pradesh.
    /// </summary>
    public short SupplierStateId { get; set; } = 23;

    /// <summary>Supplier address line as printed on invoices.</summary>
    public string SupplierAddress { get; set; } = "12 Sample Road, Example City";

    /// <summary>Days from issue date to payment due date.</summary>
    public int DueDays { get; set; } = 7;

    /// <summary>
    /// Payout bank account block printed on every invoice. Blank omits the section. Kept as
    /// configuration rather than code: the account is an organisational detail and changes.
    /// </summary>
    public string? BankDetails { get; set; }

    /// <summary>
    /// Total GST rate in percent. Defaults to 18.
    /// </summary>
    public decimal GstRatePercent { get; set; } = 18m;

    /// <summary>
    /// SAC code used when a client has no <c>IN_SAC_CODE</c> (or <c>IN_HSN_CODE</c>) custom field.
    /// 998314 is "Information technology consulting services".
    /// </summary>
    public string DefaultSacCode { get; set; } = "998314";

    /// <summary>
    /// Whether invoices are issued automatically. Defaults to on.
    /// </summary>
    public bool AutoIssue { get; set; } = true;
}
