/*
 * Serves a staff console for a payments host by turning console actions into remote calls, parsing
 * uploaded settlement CSV files and reading posted forms into typed settings. Each instance method
 * forwards to IOpsGateway.CallAsync with a "PaymentsAdmin.<method>" name, a boolean flag and an
 * object array of arguments, and returns whatever the host sends back. The static members do no
 * remote work: ReadSettlementCsv builds the ImportSettlementRequest that ImportSettlementAsync
 * later sends, with preview choosing whether the host only shows the result. SettingsFromForm,
 * CommissionFromForm and Value read form input, mapping blank fields to null.
 */
using System.Text;
using Microsoft.AspNetCore.Http;
using Alnotra.Core.Common.Results;
using Alnotra.Core.Data.Billing;
using Alnotra.Core.Data.Reference;
using Alnotra.Core.Common.Validation;
using Alnotra.Ops.Contracts;
using Alnotra.Payments.Abstractions;
using Alnotra.Payments.Contracts;
using Alnotra.Payments.Services;

namespace Alnotra.Admin.Services;

/// <summary>The payment gateway console: customer accounts, the routing policy, the live
/// ledger, webhooks, and diagnostics.
///
/// Every method here is a <see cref="IOpsGateway.CallAsync{T}"/> against the payments host.</summary>
public sealed class PaymentsAdmin(IOpsGateway gw)
{
    /// <summary>Reads a settlement file into an import request without touching a payments
    /// host.</summary>
    public static Result<ImportSettlementRequest> ReadSettlementCsv(
        string fileName, Stream csv, SettlementColumnMap map)
    {
        // Disposing the reader at the end of the method also disposes the caller's stream, because
        // the StreamReader is built without leaveOpen. A byte order mark for another encoding
        // overrides the UTF-8 default.
        using var reader = new StreamReader(csv, Encoding.UTF8, detectEncodingFromByteOrderMarks: true);
        // The same parser supplies both the header record and every data record, so each Read call
        // advances through the file in order.
        var parser = new CsvReader(reader);
        // The first record is always taken as the header row, whatever it contains.
        var headers = parser.Read();
        // A null first read means the stream held no records; an empty list is treated the same
        // way, and the file is rejected before any row is built.
        if (headers is null || headers.Count == 0)
            return Error.Validation("settlement.empty", "The file is empty.");
        // Header names are trimmed so that " Amount " and "Amount" name the same column. Because
        // the row dictionary ignores case, two headers such as "Fee" and "fee" share one key, and
        // the later column's value wins.
        var names = headers.Select(h => h.Trim()).ToList();
        var rows = new List<SettlementSheetRow>();
        // The loop ends when Read returns null at the end of input.
        while (parser.Read() is { } record)
        {
            /// <summary>
            /// Records whose cells are all blank are dropped before any counting, so trailing empty
            /// lines never count toward the row limit.
            /// </summary>
            if (record.All(string.IsNullOrWhiteSpace)) continue;
            /// <summary>
            /// Lookups by column name ignore case, so the column map can name "amount" for a header
            /// written "AMOUNT".
            /// </summary>
            var values = new Dictionary<string, string?>(StringComparer.OrdinalIgnoreCase);
            /// <summary>
            /// Each header gets exactly one entry. A short record leaves its missing columns as
            /// null, and cells beyond the header count are dropped. For example, headers A,B,C and
            /// a record "1,2" give A="1", B="2", C=null.
            /// </summary>
            for (var i = 0; i < names.Count; i++)
                values[names[i]] = i < record.Count ? record[i].Trim() : null;
            /// <summary>
            /// Each row keeps the RecordLine the parser reports after reading that record, so it
            /// can be traced back to its place in the file.
            /// </summary>
            rows.Add(new SettlementSheetRow(parser.RecordLine, values));
            /// <summary>
            /// The check runs after the row is added, so 20,000 rows pass and the 20,001st fails
            /// the whole file; no partial request is returned.
            /// </summary>
            if (rows.Count > 20_000)
                return Error.Validation("settlement.too_big", "At most 20,000 lines per file.");
        }
        // Both this request and the earlier Error values are returned as
        // Result<ImportSettlementRequest>, so each must convert implicitly to that type.
        return new ImportSettlementRequest { FileName = fileName, ColumnMap = map, Rows = rows };
    }

    /// <summary>List customer gateway accounts at one rule level.</summary>
    public Task<IReadOnlyList<AccountRow>> AccountsAsync(
        string level, short? productId, CancellationToken ct) =>
        gw.CallAsync<IReadOnlyList<AccountRow>>(
            "PaymentsAdmin.AccountsAsync", false, [level, productId], ct);

    /// <summary>Autopay attempts, optionally for one product.</summary>
    public Task<IReadOnlyList<AutopayAttemptRow>> AutopayAttemptsAsync(
        short? productId, CancellationToken ct) =>
        gw.CallAsync<IReadOnlyList<AutopayAttemptRow>>(
            "PaymentsAdmin.AutopayAttemptsAsync", false, [productId], ct);

    /// <summary>Cancel a mandate registration.</summary>
    public Task<ActionResult> CancelRegistrationAsync(
        StaffActor actor, Guid id, CancellationToken ct) =>
        gw.CallAsync<ActionResult>(
            "PaymentsAdmin.CancelRegistrationAsync", true, [id], ct);

    /// <summary>Ask the provider where a linked account stands.</summary>
    public Task<ActionResult> CheckLinkedAccountAsync(
        StaffActor actor, Guid id, CancellationToken ct) =>
        gw.CallAsync<ActionResult>("PaymentsAdmin.CheckLinkedAccountAsync", false, [id], ct);

    /// <summary>Create a customer gateway account.</summary>
    public Task<ActionResult> CreateAccountAsync(
        StaffActor actor, AccountForm f, CancellationToken ct) =>
        gw.CallAsync<ActionResult>("PaymentsAdmin.CreateAccountAsync", true, [f], ct);

    /// <summary>Approve or decline a pending refund request on a payment.</summary>
    public Task<ActionResult> DecideRefundAsync(
        StaffActor actor, Guid paymentId, Guid requestId, bool approve, string? note,
        CancellationToken ct) =>
        gw.CallAsync<ActionResult>(
            "PaymentsAdmin.DecideRefundAsync", true, [paymentId, requestId, approve, note], ct);

    /// <summary>One payment in detail.</summary>
    public Task<PaymentDetail?> DetailAsync(Guid id, CancellationToken ct) =>
        gw.CallAsync<PaymentDetail?>("PaymentsAdmin.DetailAsync", false, [id], ct);

    /// <summary>The tenant a key belongs to, if any.</summary>
    public Task<Guid?> FindTenantAsync(string key, CancellationToken ct) =>
        gw.CallAsync<Guid?>("PaymentsAdmin.FindTenantAsync", false, [key], ct);

    /// <summary>Carry one account's settlement rows into the ledger, or preview them.</summary>
    public Task<Result<SettlementView>> ImportSettlementAsync(
        StaffActor actor, Guid accountId, ImportSettlementRequest req, bool preview,
        CancellationToken ct) =>
        gw.CallAsync<Result<SettlementView>>(
            "PaymentsAdmin.ImportSettlementAsync", true, [accountId, req, preview], ct);

    /// <summary>Linked accounts.</summary>
    public Task<IReadOnlyList<LinkedAccountRow>> LinkedAccountsAsync(CancellationToken ct) =>
        gw.CallAsync<IReadOnlyList<LinkedAccountRow>>(
            "PaymentsAdmin.LinkedAccountsAsync", true, [], ct);

    /// <summary>The stored webhook body, masked, with its hash.</summary>
    public Task<(string Masked, string BodyHash)> MaskedBodyAsync(
        StaffActor actor, long id, CancellationToken ct) =>
        gw.CallAsync<(string, string)>("PaymentsAdmin.MaskedBodyAsync", false, [id], ct);

    /// <summary>
    /// Fetches the diagnostics summary from the host; it sends an empty argument array.
    /// </summary>
    public Task<DiagnosticsOverview> OverviewAsync(CancellationToken ct) =>
        gw.CallAsync<DiagnosticsOverview>("PaymentsAdmin.OverviewAsync", false, [], ct);

    /// <summary>Refund requests on a payment awaiting a decision.</summary>
    public Task<IReadOnlyList<PendingRefundApproval>> PendingRefundApprovalsAsync(
        Guid paymentId, CancellationToken ct) =>
        gw.CallAsync<IReadOnlyList<PendingRefundApproval>>(
            "PaymentsAdmin.PendingRefundApprovalsAsync", false, [paymentId], ct);

    /// <summary>The default collection policy and each product's.</summary>
    public Task<(EffectiveCollectionPolicy Default, IReadOnlyList<(ProductOption, EffectiveCollectionPolicy)> PerProduct)>
        PoliciesAsync(CancellationToken ct) =>
        gw.CallAsync<(EffectiveCollectionPolicy, IReadOnlyList<(ProductOption, EffectiveCollectionPolicy)>)>(
            "PaymentsAdmin.PoliciesAsync", false, [], ct);

    /// <summary>
    /// Fetches the product options with an empty argument array. These are the same ProductOption
    /// values that PoliciesAsync pairs with each product's policy.
    /// </summary>
    public Task<IReadOnlyList<ProductOption>> ProductsAsync(CancellationToken ct) =>
        gw.CallAsync<IReadOnlyList<ProductOption>>("PaymentsAdmin.ProductsAsync", false, [], ct);

    /// <summary>An account's imported lines against the ledger over a period.</summary>
    public Task<Result<SettlementReconciliation>> ReconcileAsync(
        Guid accountId, DateTime fromUtc, DateTime toUtc, CancellationToken ct) =>
        gw.CallAsync<Result<SettlementReconciliation>>(
            "PaymentsAdmin.ReconcileAsync", true, [accountId, fromUtc, toUtc], ct);

    /// <summary>Re-read a registration's state from the provider.</summary>
    public Task<ActionResult> RefreshRegistrationAsync(
        StaffActor actor, Guid id, CancellationToken ct) =>
        gw.CallAsync<ActionResult>(
            "PaymentsAdmin.RefreshRegistrationAsync", true, [id], ct);

    /// <summary>
    /// A null amount is forwarded unchanged beside the payment id and reason; this method does not
    /// check the amount.
    /// </summary>
    public Task<RefundOutcome> RefundAsync(
        StaffActor actor, Guid paymentId, decimal? amount, string reason, CancellationToken ct) =>
        gw.CallAsync<RefundOutcome>(
            "PaymentsAdmin.RefundAsync", true, [paymentId, amount, reason], ct);

    /// <summary>
    /// The optional workspace and legal name are forwarded as null when absent, in the same
    /// position within the array as when set.
    /// </summary>
    public Task<ActionResult> RegisterLinkedAccountAsync(
        StaffActor actor, string? workspace, Guid parentId, string providerAccountId,
        string? legalName, CancellationToken ct) =>
        gw.CallAsync<ActionResult>(
            "PaymentsAdmin.RegisterLinkedAccountAsync", true,
            [workspace, parentId, providerAccountId, legalName], ct);

    /// <summary>Mandate registrations by status, optionally for one tenant or organisation,
    /// each beside its workspace and organisation.</summary>
    public Task<IReadOnlyList<MandateRegistrationRow>> RegistrationsAsync(
        string status, CancellationToken ct, Guid? tenantId = null, Guid? organisationId = null) =>
        gw.CallAsync<IReadOnlyList<MandateRegistrationRow>>(
            "PaymentsAdmin.RegistrationsAsync", false, [status, tenantId, organisationId], ct);

    /// <summary>
    /// Sends only the numeric id of the entry to replay.
    /// </summary>
    public Task<ActionResult> ReplayAsync(StaffActor actor, long id, CancellationToken ct) =>
        gw.CallAsync<ActionResult>("PaymentsAdmin.ReplayAsync", true, [id], ct);

    /// <summary>Clear a per-product override, so the product follows the default again.</summary>
    public Task<ActionResult> ResetPolicyAsync(
        StaffActor actor, short productId, CancellationToken ct) =>
        gw.CallAsync<ActionResult>(
            "PaymentsAdmin.ResetPolicyAsync", true, [productId], ct);

    /// <summary>
    /// Both the payment id and the transfer id are sent, so the host receives the transfer together
    /// with the payment that holds it.
    /// </summary>
    public Task<ActionResult> RetryTransferAsync(
        StaffActor actor, Guid paymentId, Guid transferId, CancellationToken ct) =>
        gw.CallAsync<ActionResult>(
            "PaymentsAdmin.RetryTransferAsync", true, [paymentId, transferId], ct);

    /// <summary>
    /// Unlike ResetPolicyAsync, the product id here may be null, and it is forwarded as given
    /// together with the policy input.
    /// </summary>
    public Task<ActionResult> SavePolicyAsync(
        StaffActor actor, short? productId, CollectionPolicyInput input, CancellationToken ct) =>
        gw.CallAsync<ActionResult>(
            "PaymentsAdmin.SavePolicyAsync", true, [productId, input], ct);

    /// <summary>
    /// The whole PaymentSearch object travels as a single argument, and one PaymentPage comes back.
    /// </summary>
    public Task<PaymentPage> SearchAsync(PaymentSearch s, CancellationToken ct) =>
        gw.CallAsync<PaymentPage>("PaymentsAdmin.SearchAsync", false, [s], ct);

    /// <summary>One stored settlement of an account.</summary>
    public Task<SettlementView?> SettlementAsync(
        Guid accountId, long id, CancellationToken ct) =>
        gw.CallAsync<SettlementView?>("PaymentsAdmin.SettlementAsync", true, [accountId, id], ct);

    /// <summary>
    /// Lists the stored settlements of one account. SettlementAsync reads a single one of them by
    /// its long id.
    /// </summary>
    public Task<IReadOnlyList<SettlementView>> SettlementsAsync(
        Guid accountId, CancellationToken ct) =>
        gw.CallAsync<IReadOnlyList<SettlementView>>(
            "PaymentsAdmin.SettlementsAsync", true, [accountId], ct);

    /// <summary>Test a body's signature for an account.</summary>
    public Task<Result<DiagnosticStep>> SignatureTestAsync(
        StaffActor actor, Guid accountId, string body, string? signature, CancellationToken ct) =>
        gw.CallAsync<Result<DiagnosticStep>>(
            "PaymentsAdmin.SignatureTestAsync", true, [accountId, body, signature], ct);

    /// <summary>
    /// The failure and dryRun switches, together with the optional payment id, are forwarded
    /// unchanged. Which of them take effect is decided by the host.
    /// </summary>
    public Task<Result<DiagnosticStep>> SimulateWebhookAsync(
        StaffActor actor, Guid accountId, Guid? paymentId, bool failure, bool dryRun,
        CancellationToken ct) =>
        gw.CallAsync<Result<DiagnosticStep>>(
            "PaymentsAdmin.SimulateWebhookAsync", false,
            [accountId, paymentId, failure, dryRun], ct);

    /// <summary>The accounts that may parent a linked account.</summary>
    public Task<IReadOnlyList<AccountRow>> SplitParentsAsync(CancellationToken ct) =>
        gw.CallAsync<IReadOnlyList<AccountRow>>("PaymentsAdmin.SplitParentsAsync", false, [], ct);

    /// <summary>Suspend or resume a linked account.</summary>
    public Task<ActionResult> SuspendLinkedAccountAsync(
        StaffActor actor, Guid id, bool suspend, CancellationToken ct) =>
        gw.CallAsync<ActionResult>(
            "PaymentsAdmin.SuspendLinkedAccountAsync", true, [id, suspend], ct);

    /// <summary>
    /// The amount is sent as given; this method neither checks its sign nor its scale.
    /// </summary>
    public Task<Result<TestChargeResult>> TestChargeAsync(
        StaffActor actor, Guid accountId, decimal amount, CancellationToken ct) =>
        gw.CallAsync<Result<TestChargeResult>>(
            "PaymentsAdmin.TestChargeAsync", true, [accountId, amount], ct);

    /// <summary>
    /// Sends only the token string and returns null when the host finds no matching payment.
    /// </summary>
    public Task<DiagnosticPaymentView?> TestPaymentAsync(
        StaffActor actor, string token, CancellationToken ct) =>
        gw.CallAsync<DiagnosticPaymentView?>("PaymentsAdmin.TestPaymentAsync", true, [token], ct);

    /// <summary>Edit an account.</summary>
    public Task<ActionResult> UpdateAccountAsync(
        StaffActor actor, Guid id, GatewayAccountUpdate update, CancellationToken ct) =>
        gw.CallAsync<ActionResult>(
            "PaymentsAdmin.UpdateAccountAsync", true, [id, update], ct);

    /// <summary>Ask the provider whether the stored credentials still work.</summary>
    public Task<ActionResult> VerifyAccountAsync(
        StaffActor actor, Guid id, CancellationToken ct) =>
        gw.CallAsync<ActionResult>("PaymentsAdmin.VerifyAccountAsync", true, [id], ct);

    /// <summary>Webhook log entries, optionally for one account and status.</summary>
    public Task<IReadOnlyList<WebhookLogView>> WebhooksAsync(
        Guid? accountId, string? status, CancellationToken ct) =>
        gw.CallAsync<IReadOnlyList<WebhookLogView>>(
            "PaymentsAdmin.WebhooksAsync", false, [accountId, status], ct);

    // ---- form helpers --------------------------------------------------------

    /// <summary>Whether <paramref name="actor"/> may create, edit and import settlements on
    /// <i>any</i> account.</summary>
    public static bool CanManageAccounts(StaffActor actor) =>
        actor.Is("superadmin");
    /// <summary>
    /// Text fields go through Value, so a blank or whitespace-only field becomes null instead of an
    /// empty string. Numeric fields use the invariant culture: "2.5" gives 2.5, while blank or
    /// unparseable input gives null rather than an error. A missing key reads as empty
    /// StringValues, which also yields null.
    /// </summary>
    public static GatewayAccountSettings SettingsFromForm(IFormCollection f) =>
        new()
        {
            ApiBaseUrl = Value(f, "apiBase"),
            CheckoutBaseUrl = Value(f, "checkoutBase"),
            MandateMethods = Value(f, "methods"),
            MandateFlow = Value(f, "flow"),
            MandateValidityYears = int.TryParse(f["years"], System.Globalization.NumberStyles.Integer,
                System.Globalization.CultureInfo.InvariantCulture, out var y) ? y : null,
            AuthorisationAmount = decimal.TryParse(f["authAmount"], System.Globalization.NumberStyles.Number,
                System.Globalization.CultureInfo.InvariantCulture, out var v) ? v : null,
            MandateFrequency = Value(f, "frequency"),
            RegistrationValidHours = int.TryParse(f["hours"], System.Globalization.NumberStyles.Integer,
                System.Globalization.CultureInfo.InvariantCulture, out var h) ? h : null,
            RecurringContactEmail = Value(f, "contactEmail"),
            RecurringContactPhone = Value(f, "contactPhone") is { } p
                // The dial code builds the full number; anything already full passes through.
                ? MobileNumber.ToE164(f["contactPhoneDial"], p) ?? p
                : null,
            SimulatedMandateFlow = Value(f, "simFlow"),
            TransferFeePercent = decimal.TryParse(f["transferFee"], System.Globalization.NumberStyles.Number,
                System.Globalization.CultureInfo.InvariantCulture, out var fee) ? fee : null,
            FeeTaxPercent = decimal.TryParse(f["feeTax"], System.Globalization.NumberStyles.Number,
                System.Globalization.CultureInfo.InvariantCulture, out var tax) ? tax : null
        };
    /// <summary>Parses the commission text box. A blank box sets no commission and inherits;
    /// anything else must be a number.</summary>
    public static (decimal? Commission, bool Inherit, string Error) CommissionFromForm(string? text)
    {
        // A blank or whitespace-only box returns Inherit=true with no commission and no error, so
        // the caller can tell "inherit" apart from "invalid".
        if (string.IsNullOrWhiteSpace(text)) return (null, true, null);
        // The text is trimmed and parsed with the invariant culture. " 1.5 " gives (1.5, false,
        // null), while "abc" gives (null, false, message), so a non-null Error marks the only
        // failing case.
        return decimal.TryParse(text.Trim(), System.Globalization.NumberStyles.Number,
            System.Globalization.CultureInfo.InvariantCulture, out var v)
            ? (v, false, null)
            : (null, false, "The commission is a number, e.g. 1.5.");
    }

    /// <summary>
    /// A missing key and a blank value both return null. When one key carries several values,
    /// StringValues.ToString joins them with commas before trimming.
    /// </summary>
    internal static string? Value(IFormCollection f, string k) =>
        string.IsNullOrWhiteSpace(f[k]) ? null : f[k].ToString().Trim();

    /// <summary>A mandate registration with its workspace and organisation.</summary>
    public sealed record MandateRegistrationRow(
        MandateRegistrationView Registration, string Workspace, string Organisation);
}

/// <summary>
/// Pairs a string key with an integer count.
/// </summary>
public sealed record CountBy(string Key, int Count);
