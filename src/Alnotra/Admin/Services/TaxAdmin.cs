/*
 * Exposes exchange-rate, billing-profile, GST, TDS, revenue and e-invoice back-office operations
 * as calls through an IOpsGateway, each sent as "TaxAdmin.<method name>" with its arguments packed
 * positionally into an object array. Today and Config come from shared static settings. ParseDay
 * and Range run locally: ParseDay turns query strings into days, and Range uses it to build a
 * bounded report period that defaults to last month.
 */
using Alnotra.Core.Data.Billing;
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Admin.Services;

/// Tax & GST back-office over the remote gateway.
public sealed class TaxAdmin
{
    private readonly IOpsGateway _gw;
    public TaxAdmin(IOpsGateway gw) => _gw = gw;

    // ---- reads ------------------------------------------------------------
    public Task<IReadOnlyList<ExchangeRateRow>> RatesAsync(CancellationToken ct)
        => _gw.CallAsync<IReadOnlyList<ExchangeRateRow>>("TaxAdmin." + nameof(RatesAsync), false, Array.Empty<object>(), ct);
    public Task<IReadOnlyList<BillingProfileRow>> BillingProfilesAsync(CancellationToken ct)
        => _gw.CallAsync<IReadOnlyList<BillingProfileRow>>("TaxAdmin." + nameof(BillingProfilesAsync), false, Array.Empty<object>(), ct);
    public Task<TaxProfile> ProfileAsync(CancellationToken ct)
        => _gw.CallAsync<TaxProfile>("TaxAdmin." + nameof(ProfileAsync), false, Array.Empty<object>(), ct);
    public Task<LedgerNames> LedgersAsync(CancellationToken ct)
        => _gw.CallAsync<LedgerNames>("TaxAdmin." + nameof(LedgersAsync), false, Array.Empty<object>(), ct);
    /// <summary>
    /// CallAsync is asked for a list of unnamed (short, string) tuples; the element names code and
    /// name exist only on the returned type.
    /// </summary>
    public Task<IReadOnlyList<(short code, string name)>> StatesAsync(CancellationToken ct)
        => _gw.CallAsync<IReadOnlyList<(short, string)>>("TaxAdmin." + nameof(StatesAsync), false, Array.Empty<object>(), ct);
    public Task<RevenueReport> RevenueAsync(DateOnly from, DateOnly to, CancellationToken ct)
        => _gw.CallAsync<RevenueReport>("TaxAdmin." + nameof(RevenueAsync), false, new object[] { from, to }, ct);
    /// <summary>
    /// A null quarter is still placed in the array; the null-forgiving operator only silences the
    /// nullable warning and substitutes no value.
    /// </summary>
    public Task<TdsReport> TdsReportAsync(string fy, byte? quarter, CancellationToken ct)
        => _gw.CallAsync<TdsReport>("TaxAdmin." + nameof(TdsReportAsync), false, new object[] { fy, quarter! }, ct);
    public Task<IReadOnlyList<EInvoiceRow>> EInvoicesAsync(EInvoiceStatus? status, CancellationToken ct)
        => _gw.CallAsync<IReadOnlyList<EInvoiceRow>>("TaxAdmin." + nameof(EInvoicesAsync), false, new object[] { status! }, ct);
    public Task<InvoiceTaxView> InvoiceTaxAsync(Guid invoiceId, CancellationToken ct)
        => _gw.CallAsync<InvoiceTaxView>("TaxAdmin." + nameof(InvoiceTaxAsync), false, new object[] { invoiceId }, ct);

    /// <summary>
    /// Reads the same static OpsServerSettings values as InvoicesAdmin, so Today and Config do not
    /// depend on this instance.
    /// </summary>
    public DateOnly Today => OpsServerSettings.IstToday;
    public BillingOptions Config => OpsServerSettings.Billing;

    /// <summary>
    /// Same two-role check as InvoicesAdmin.CanEdit; the two are separate copies, so changing one
    /// leaves the other as it was.
    /// </summary>
    public static bool CanEdit(string role) => role is "superadmin" or "finance";

    /// The period a report defaults to / is clamped to: the requested range
    /// within one year of `from`, defaulting to last month.
    public static (DateOnly from, DateOnly to) Range(string? from, string? to, DateOnly today)
    {
        // With no from, the period starts on the first of the previous month, and AddMonths(-1)
        // steps January back to December of the prior year. With no to, it ends on the day before
        // the first of this month, which is the last day of the previous month.
        var f = ParseDay(from) ?? new DateOnly(today.Year, today.Month, 1).AddMonths(-1);
        var t = ParseDay(to) ?? new DateOnly(today.Year, today.Month, 1).AddDays(-1);
        // Reversed bounds are swapped rather than rejected, so a to earlier than from still yields
        // a forward range.
        if (t < f) (f, t) = (t, f);
        // A span longer than a year is cut to end the day before from's anniversary. For example,
        // a from on the 1st of a month with a to two years later becomes twelve whole months; a to
        // landing exactly on the anniversary is kept.
        if (t > f.AddYears(1)) t = f.AddYears(1).AddDays(-1);
        return (f, t);
    }

    /// <summary>
    /// Accepts only the exact yyyy-MM-dd form in invariant culture; null, empty or any other shape
    /// gives null, which Range treats as an absent bound.
    /// </summary>
    internal static DateOnly? ParseDay(string? s)
        => DateOnly.TryParseExact(s, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture,
               System.Globalization.DateTimeStyles.None, out var d) ? d : null;

    // ---- writes -----------------------------------------------------------
    public Task<ActionResult> AddRateAsync(StaffActor actor, string? currency, DateOnly? date, decimal rate, string? source, CancellationToken ct)
        => _gw.CallAsync<ActionResult>("TaxAdmin." + nameof(AddRateAsync), true, new object[] { currency!, date!, rate, source! }, ct);

    public Task<ActionResult> GenerateIrnAsync(StaffActor actor, Guid invoiceId, CancellationToken ct)
        => _gw.CallAsync<ActionResult>("TaxAdmin." + nameof(GenerateIrnAsync), true, new object[] { invoiceId }, ct);

    public Task<ActionResult> RecomputeRevenueAsync(StaffActor actor, CancellationToken ct)
        => _gw.CallAsync<ActionResult>("TaxAdmin." + nameof(RecomputeRevenueAsync), true, Array.Empty<object>(), ct);
    public Task<ActionResult> RetryDueAsync(StaffActor actor, CancellationToken ct)
        => _gw.CallAsync<ActionResult>("TaxAdmin." + nameof(RetryDueAsync), true, Array.Empty<object>(), ct);
    public Task<ActionResult> RecordTdsAsync(StaffActor actor, Guid invoiceId, TdsForm f, CancellationToken ct)
        => _gw.CallAsync<ActionResult>("TaxAdmin." + nameof(RecordTdsAsync), true, new object[] { invoiceId, f }, ct);

    public Task<ActionResult> SaveProfileAsync(StaffActor actor, TaxProfileForm f, CancellationToken ct)
        => _gw.CallAsync<ActionResult>("TaxAdmin." + nameof(SaveProfileAsync), true, new object[] { f }, ct);
    public Task<ActionResult> SaveLedgersAsync(StaffActor actor, LedgerForm f, CancellationToken ct)
        => _gw.CallAsync<ActionResult>("TaxAdmin." + nameof(SaveLedgersAsync), true, new object[] { f }, ct);
    /// <summary>
    /// orgCode is required, while country, currency and taxId may be null and are forwarded as null
    /// entries, keeping the positional order fixed.
    /// </summary>
    public Task<ActionResult> SetBillingProfileAsync(StaffActor actor, string orgCode, string? country, string? currency, string? taxId, CancellationToken ct)
        => _gw.CallAsync<ActionResult>("TaxAdmin." + nameof(SetBillingProfileAsync), true, new object[] { orgCode, country!, currency!, taxId! }, ct);
    /// <summary>
    /// The non-nullable code sits between the invoice id and the optional reason in the positional
    /// array.
    /// </summary>
    public Task<ActionResult> CancelInvoiceAsync(StaffActor actor, Guid invoiceId, string code, string? reason, CancellationToken ct)
        => _gw.CallAsync<ActionResult>("TaxAdmin." + nameof(CancelInvoiceAsync), true, new object[] { invoiceId, code, reason! }, ct);
    public Task<ActionResult> ReverseTdsAsync(StaffActor actor, Guid id, string? reason, CancellationToken ct)
        => _gw.CallAsync<ActionResult>("TaxAdmin." + nameof(ReverseTdsAsync), false, new object[] { id, reason! }, ct);
    /// <summary>
    /// A missing certificate number or received date is sent as null in its own slot, so every call
    /// carries three values in the same order.
    /// </summary>
    public Task<ActionResult> TdsCertificateAsync(StaffActor actor, Guid id, string? number, DateOnly? receivedOn, CancellationToken ct)
        => _gw.CallAsync<ActionResult>("TaxAdmin." + nameof(TdsCertificateAsync), false, new object[] { id, number!, receivedOn! }, ct);
    public Task<ActionResult> SaveEInvoiceAsync(StaffActor actor, EInvoiceSettingsForm f, CancellationToken ct)
        => _gw.CallAsync<ActionResult>("TaxAdmin." + nameof(SaveEInvoiceAsync), true, new object[] { f }, ct);
}
