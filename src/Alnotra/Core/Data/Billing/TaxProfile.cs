namespace Alnotra.Core.Data.Billing;

/// <summary>
/// The supplier's tax profile: legal identity, tax registrations, e-invoice
/// connection settings and the seller's bank. Secrets are not carried here;
/// only whether they have been set.
/// </summary>
public sealed record TaxProfile(
    string LegalName,
    string? Gstin,
    string? Pan,
    short StateId,
    string Address,
    string BankDetails,
    string DefaultSac,
    decimal GstRatePercent,
    int DueDays,
    string InvoicePrefix,
    string? LutNumber,
    DateOnly? LutValidFrom,
    DateOnly? LutValidTo,
    bool EInvoiceEnabled,
    decimal EInvoiceThreshold,
    decimal AggregateTurnover,
    string? EInvoiceProvider,
    string? EInvoiceBaseUrl,
    string? AuthPath,
    string? GeneratePath,
    string? CancelPath,
    string? ClientId,
    string? Username,
    bool HasClientSecret,
    bool HasPassword,
    decimal CreditApprovalAbove,
    IReadOnlySet<string> FromSettings,
    string? Tan = null,
    string? Cin = null,
    string? SignatoryName = null,
    string? City = null,
    string? PostalCode = null,
    string? BankAccountName = null,
    string? BankAccountNumber = null,
    string? BankIfsc = null,
    string? BankName = null,
    bool PricesInclusive = false)
{
    /// <summary>Invoice number prefix used when none is configured.</summary>
    public const string DefaultPrefix = "OS";

    /// <summary>Registered address and city/postcode, whitespace skipped.</summary>
    public string FullAddress => string.Join(", ", new[] { Address, City, PostalCode }
        .Where(x => !string.IsNullOrWhiteSpace(x)));

    /// <summary>One block for the PDF: the configured narrative, or a bank block
    /// built from the structured fields.</summary>
    public string BankBlock
    {
        get
        {
            // The account number alone decides which form is used. Name, IFSC and bank name are
            // ignored until a number is set.
            if (string.IsNullOrWhiteSpace(BankAccountNumber))
            {
                // The narrative is returned as configured, even when it is empty and structured
                // fields other than the number are filled in.
                return BankDetails;
            }

            // A label with a null or empty value ends in ": " and is dropped, so a missing bank
            // name or IFSC leaves no bare label. The account name falls back to the legal name, so
            // that entry stays unless the legal name is empty too.
            return string.Join(" · ", new[]
            {
                "Bank: " + BankName,
                "A/c name: " + (BankAccountName ?? LegalName),
                "A/c no: " + BankAccountNumber,
                "IFSC: " + BankIfsc,
            }.Where(x => !x.EndsWith(": ", StringComparison.Ordinal)));
        }
    }

    /// <summary>
    /// True when an IRN must be obtained — the threshold is read off the aggregate
    /// turnover, never the invoice total. No credentials needed to know this.
    /// </summary>
    public bool EInvoiceApplies => EInvoiceEnabled && AggregateTurnover >= EInvoiceThreshold;

    /// <summary>True when the LUT number exists and covers <paramref name="day"/>.</summary>
    public bool LutValidOn(DateOnly day) =>
        !string.IsNullOrWhiteSpace(LutNumber)
        && (LutValidFrom is null || day >= LutValidFrom)
        && (LutValidTo is null || day <= LutValidTo);

    /// <summary>The non-secret issuing settings the build path needs.</summary>
    public BillingOptions Apply(BillingOptions config) => new()
    {
        SupplierLegalName = LegalName,
        SupplierGstin = Gstin,
        SupplierStateId = StateId,
        SupplierAddress = FullAddress,
        BankDetails = BankBlock,
        DueDays = DueDays,
        GstRatePercent = GstRatePercent,
        DefaultSacCode = DefaultSac,
        AutoIssue = config.AutoIssue,
    };
}
