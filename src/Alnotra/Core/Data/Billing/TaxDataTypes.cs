using System.Text.Json.Serialization;

namespace Alnotra.Core.Data.Billing
{
    /// <summary>
    /// Discount line row shape (<c>dm.subscription_discount</c>).
    /// </summary>
    /// <param name="Percent">Percent off, EXACTLY ONE of Percent or Amount is non-null</param>
    /// <param name="Amount">Fixed flat discount, EXACTLY ONE of Percent or Amount is non-null</param>
    /// <param name="ValidTo">Null ⇒ indefinite</param>
    /// <param name="Reason">Free text (coupon code, reason) like "As a token of appreciation"</param>
    /// <param name="Active">Soft delete Active=false + RemovedAtUtc</param>
    /// <param name="RemovedAtUtc">When the discount was removed (soft delete)</param>
    public sealed record SubscriptionDiscountRow(
        Guid Id,
        Guid SubscriptionId,
        [property: JsonConverter(typeof(DecimalAsStringConverter))] decimal? Percent,
        [property: JsonConverter(typeof(DecimalAsStringConverter))] decimal? Amount,
        DateOnly ValidFrom,
        DateOnly? ValidTo,
        string? Reason,
        bool Active,
        DateTime? RemovedAtUtc
    );

    /// <summary>
    /// Keys used in the <c>core.api_setting</c> cascade for tax/company configuration.
    /// </summary>
    public static class TaxSettingKeys
    {
        /// <summary>
        /// Company legal name printed on the official tax invoice.
        /// </summary>
        public const string LegalName = "company.legalName";
        /// <summary>Company GSTIN (15-char) printed on the tax invoice.</summary>
        public const string Gstin = "company.gstin";
        /// <summary>Company PAN printed on the tax invoice.</summary>
        public const string Pan = "company.pan";
        /// <summary>GST state ID (2-digit) used for intra vs inter state detection.</summary>
        public const string StateId = "company.stateId";
        /// <summary>Company registered address printed on the invoice.</summary>
        public const string Address = "company.address";
        /// <summary>Bank account details (account name, account number, IFSC, bank name) printed on the invoice.</summary>
        public const string BankDetails = "company.bankDetails";
        /// <summary>SAC code defaulted onto an invoice item when it carries none.</summary>
        public const string DefaultSac = "tax.defaultSac";
        /// <summary>Flat GST rate percent.</summary>
        public const string GstRate = "tax.gstRate";
        /// <summary>Prefix for human-visible invoice numbers.</summary>
        public const string InvoicePrefix = "tax.invoicePrefix";
        /// <summary>Due-date offset in days from issue date when the flow doesn't set one.</summary>
        public const string DueDays = "tax.dueDays";
        /// <summary>Letter of Undertaking number for zero-rated exports.</summary>
        public const string LutNumber = "tax.lut.number";
        /// <summary>LUT validity start date. Export remittances must fall inside the LUT window to qualify for zero-rating.</summary>
        public const string LutValidFrom = "tax.lut.validFrom";
        /// <summary>LUT validity end date (inclusive).</summary>
        public const string LutValidTo = "tax.lut.validTo";
        /// <summary>Master toggle for e-invoice IRN generation against the GSTP portal.</summary>
        public const string EInvoiceEnabled = "tax.einvoice.enabled";
        /// <summary>Invoice-level taxable value threshold above which an IRN is required.</summary>
        public const string EInvoiceThreshold = "tax.einvoice.threshold";
        /// <summary>Aggregate turnover threshold above which an IRN is required.</summary>
        public const string EInvoiceTurnover = "tax.einvoice.turnover";
        /// <summary>Provider code for e-invoice generation.</summary>
        public const string EInvoiceProvider = "tax.einvoice.provider";
        /// <summary>GSTP base URL.</summary>
        public const string EInvoiceBaseUrl = "tax.einvoice.baseUrl";
        /// <summary>Auth endpoint path appended to <see cref="EInvoiceBaseUrl"/>.</summary>
        public const string EInvoiceAuthPath = "tax.einvoice.authPath";
        /// <summary>Generate-IRN endpoint path.</summary>
        public const string EInvoiceGeneratePath = "tax.einvoice.generatePath";
        /// <summary>Cancel-IRN endpoint path.</summary>
        public const string EInvoiceCancelPath = "tax.einvoice.cancelPath";
        /// <summary>OAuth client id (GSTP provider).</summary>
        public const string EInvoiceClientId = "tax.einvoice.clientId";
        /// <summary>Username for GSTP basic-auth.</summary>
        public const string EInvoiceUsername = "tax.einvoice.username";
        /// <summary>OAuth client secret.</summary>
        public const string EInvoiceClientSecret = "tax.einvoice.clientSecret";
        /// <summary>Password for GSTP basic-auth.</summary>
        public const string EInvoicePassword = "tax.einvoice.password";

        /// <summary>Amount above which an approved credit needs a second approver</summary>
        public const string CreditApprovalAbove = "credits.approvalAbove";

        /// <summary>Company TAN (Tax Deduction Account Number) printed on the invoice.</summary>
        public const string Tan = "company.tan";
        /// <summary>Company CIN (Corporate Identification Number) printed on the invoice.</summary>
        public const string Cin = "company.cin";
        /// <summary>Authorised signatory name printed under the signature line.</summary>
        public const string SignatoryName = "company.signatoryName";
        /// <summary>Company registered city.</summary>
        public const string City = "company.city";
        /// <summary>Company registered postal code.</summary>
        public const string PostalCode = "company.postalCode";
        /// <summary>Bank account name in the credit block of the invoice.</summary>
        public const string BankAccountName = "company.bank.accountName";
        /// <summary>Bank account number in the credit block of the invoice.</summary>
        public const string BankAccountNumber = "company.bank.accountNumber";
        /// <summary>Bank IFSC code in the credit block of the invoice.</summary>
        public const string BankIfsc = "company.bank.ifsc";
        /// <summary>Bank name in the credit block of the invoice.</summary>
        public const string BankName = "company.bank.name";
        /// <summary>Prices entered as GST-inclusive (<c>"true"</c>/<c>"false"</c>).</summary>
        public const string PricesInclusive = "tax.pricesInclusive";

        /// <summary>
        /// Keys whose values are treated as secrets.
        /// </summary>
        public static readonly IReadOnlySet<string> Secrets = new HashSet<string>(StringComparer.Ordinal)
        {
            EInvoiceClientSecret,
            EInvoicePassword
        };
    }
}
