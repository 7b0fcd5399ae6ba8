/*
 * Wraps invoice and payment back-office operations as remote calls through an IOpsGateway. Each
 * instance method packs its arguments positionally into an object array and sends them under the
 * operation name "InvoicesAdmin.<method name>", returning whatever the gateway yields. Today and
 * Options read shared static settings rather than per-instance state. The two static helpers run
 * locally without touching the gateway.
 */
using Alnotra.Core.Data.Billing;
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Admin.Services;

/// Back-office invoices & payments over the gateway.
public sealed class InvoicesAdmin
{
    private readonly IOpsGateway _gw;
    public InvoicesAdmin(IOpsGateway gw) => _gw = gw;

    public DateOnly Today => OpsServerSettings.IstToday;
    public BillingOptions Options => OpsServerSettings.Billing;

    /// <summary>
    /// Because the operation name is built with nameof, renaming any of these methods changes the
    /// string sent to the gateway, and the order of values in the array is the order the receiving
    /// side gets them.
    /// </summary>
    public Task<Paged<InvoiceListRow>> ListAsync(InvoiceFilter f, CancellationToken ct)
        => _gw.CallAsync<Paged<InvoiceListRow>>("InvoicesAdmin." + nameof(ListAsync), false, new object[] { f }, ct);

    public Task<InvoiceDetail> DetailAsync(Guid id, CancellationToken ct)
        => _gw.CallAsync<InvoiceDetail>("InvoicesAdmin." + nameof(DetailAsync), false, new object[] { id }, ct);

    /// <summary>
    /// The gateway is asked for an unnamed (ActionResult, Guid?) tuple; converting it to the named
    /// (result, id) tuple is an identity conversion, so the names only label the result for
    /// callers.
    /// </summary>
    public Task<(ActionResult result, Guid? id)> CreateManualAsync(StaffActor actor, ManualInvoiceForm f, CancellationToken ct = default)
        => _gw.CallAsync<(ActionResult, Guid?)>("InvoicesAdmin." + nameof(CreateManualAsync), true, new object[] { f }, ct);

    public Task<ActionResult> IssueAsync(StaffActor actor, Guid id, CancellationToken ct = default)
        => _gw.CallAsync<ActionResult>("InvoicesAdmin." + nameof(IssueAsync), true, new object[] { id }, ct);

    public Task<ActionResult> RecordPaymentAsync(StaffActor actor, Guid invoiceId, ManualPaymentForm f, CancellationToken ct = default)
        => _gw.CallAsync<ActionResult>("InvoicesAdmin." + nameof(RecordPaymentAsync), true, new object[] { invoiceId, f }, ct);

    public Task<ActionResult> CreditAsync(StaffActor actor, Guid id, CreditForm f, CancellationToken ct = default)
        => _gw.CallAsync<ActionResult>("InvoicesAdmin." + nameof(CreditAsync), true, new object[] { id, f }, ct);

    public Task<ActionResult> VoidAsync(StaffActor actor, Guid id, string? reason, CancellationToken ct = default)
        => _gw.CallAsync<ActionResult>("InvoicesAdmin." + nameof(VoidAsync), true, new object[] { id, reason! }, ct);

    public Task<Paged<AdminPaymentRow>> PaymentsAsync(string? q, int page, CancellationToken ct)
        => _gw.CallAsync<Paged<AdminPaymentRow>>("InvoicesAdmin." + nameof(PaymentsAsync), true, new object[] { q!, page }, ct);

    /// <summary>
    /// Exact, case-sensitive match on two role strings; any other value, including a differently
    /// cased one, gives false.
    /// </summary>
    public static bool CanEdit(string role) => role is "superadmin" or "finance";

    /// The default inclusive date window from a `yyyy-MM`; the current month
    /// when the value is absent or malformed.
    public static (DateOnly from, DateOnly to) Month(string? yyyymm, DateOnly today)
    {
        // A seven-character value is completed with "-01" and parsed in invariant culture; the end
        // is the first of the next month minus one day, so a leap-year February ends on the 29th,
        // and a month written without its leading zero fails the length check.
        if (yyyymm is not null && yyyymm.Length == 7
            && DateOnly.TryParseExact(yyyymm + "-01", "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture,
                   System.Globalization.DateTimeStyles.None, out var from))
            return (from, from.AddMonths(1).AddDays(-1));
        var prior = new DateOnly(today.Year, today.Month, 1);
        return (prior, prior.AddMonths(1).AddDays(-1));
    }
}
