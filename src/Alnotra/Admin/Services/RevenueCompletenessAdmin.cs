using Alnotra.Core.Data;
using Alnotra.Core.Data.Billing;
using Alnotra.Core.Data.Entities;
using Alnotra.Core.Data.Lifecycle;
using Alnotra.Ops.Contracts;

namespace Alnotra.Admin.Services;

/// <summary>
/// Revenue-completeness admin, served by the Ops process and called over the
/// internal gateway: per-billing-currency prices on plans and
/// add-ons, subscription discounts, the exempt-customer
/// TDS-certificate queue and churn reasons.
/// </summary>
public sealed class RevenueCompletenessAdmin(IOpsGateway gw)
{
    /// <summary>The currencies a price row can be entered in.</summary>
    public Task<IReadOnlyList<string>> CurrenciesAsync(CancellationToken ct) =>
        gw.CallAsync<IReadOnlyList<string>>("RevenueCompletenessAdmin." + nameof(CurrenciesAsync), false, [], ct);

    // ----- per-currency prices -----------------------------------------

    /// <summary>A plan's per-currency prices, for the catalogue editor.</summary>
    public Task<IReadOnlyList<CurrencyPriceRow>> PlanPricesAsync(int planId, CancellationToken ct) =>
        gw.CallAsync<IReadOnlyList<CurrencyPriceRow>>("RevenueCompletenessAdmin." + nameof(PlanPricesAsync), false, [planId], ct);

    /// <summary>An add-on's per-currency prices.</summary>
    public Task<IReadOnlyList<CurrencyPriceRow>> AddOnPricesAsync(int addOnId, CancellationToken ct) =>
        gw.CallAsync<IReadOnlyList<CurrencyPriceRow>>("RevenueCompletenessAdmin." + nameof(AddOnPricesAsync), true, [addOnId], ct);

    /// <summary>
    /// Set a currency price. The <paramref name="target"/> is a key made by
    /// <see cref="Key"/>.
    /// </summary>
    public Task<ActionResult> SetCurrencyPriceAsync(
        StaffActor actor, string target, string currency, string amount, string? unit, string? setup, CancellationToken ct) =>
        gw.CallAsync<ActionResult>("RevenueCompletenessAdmin." + nameof(SetCurrencyPriceAsync), true, [target, currency, amount, unit, setup], ct);

    /// <summary>Remove a currency price (the list price is the behaviour with none).</summary>
    public Task<ActionResult> RemoveCurrencyPriceAsync(StaffActor actor, int id, CancellationToken ct) =>
        gw.CallAsync<ActionResult>("RevenueCompletenessAdmin." + nameof(RemoveCurrencyPriceAsync), true, [id], ct);

    /// <summary>
    /// The editor's targets for a plan, with their per-currency prices counted
    /// (<paramref name="today"/> as the date a deprecation is judged against).
    /// </summary>
    public Task<IReadOnlyList<CurrencyTarget>> PlanTargetsAsync(int planId, DateOnly today, CancellationToken ct) =>
        gw.CallAsync<IReadOnlyList<CurrencyTarget>>("RevenueCompletenessAdmin." + nameof(PlanTargetsAsync), false, [planId, today], ct);

    /// <summary>The editor's add-on targets, with their per-currency prices counted.</summary>
    public Task<IReadOnlyList<CurrencyTarget>> AddOnTargetsAsync(int addOnId, DateOnly today, CancellationToken ct) =>
        gw.CallAsync<IReadOnlyList<CurrencyTarget>>("RevenueCompletenessAdmin." + nameof(AddOnTargetsAsync), true, [addOnId, today], ct);

    // ----- discounts ----------------------------------------------------

    /// <summary>A subscription's discounts (newest first).</summary>
    public Task<IReadOnlyList<SubscriptionDiscountRow>> DiscountsAsync(Guid tenantId, CancellationToken ct) =>
        gw.CallAsync<IReadOnlyList<SubscriptionDiscountRow>>("RevenueCompletenessAdmin." + nameof(DiscountsAsync), false, [tenantId], ct);

    /// <summary>Add a discount, audited and activity-entry'd.</summary>
    public Task<ActionResult> AddDiscountAsync(
        StaffActor actor, Guid tenantId, string kind, string value, string from, string to, string reason, CancellationToken ct) =>
        gw.CallAsync<ActionResult>("RevenueCompletenessAdmin." + nameof(AddDiscountAsync), true, [tenantId, kind, value, from, to, reason], ct);

    /// <summary>Remove a subscription's discount.</summary>
    public Task<ActionResult> RemoveDiscountAsync(StaffActor actor, Guid tenantId, Guid id, CancellationToken ct) =>
        gw.CallAsync<ActionResult>("RevenueCompletenessAdmin." + nameof(RemoveDiscountAsync), true, [tenantId, id], ct);

    // ----- the exempt-customer certificate queue ------------------------

    /// <summary>The certificates, optionally narrowed to one status.</summary>
    public Task<IReadOnlyList<TdsCertificateRow>> CertificatesAsync(TdsCertificateStatus? status, CancellationToken ct) =>
        gw.CallAsync<IReadOnlyList<TdsCertificateRow>>("RevenueCompletenessAdmin." + nameof(CertificatesAsync), false, [status], ct);

    /// <summary>
    /// Verify a certificate; when <paramref name="record"/> is set,
    /// the credit is also recorded against the invoice it matches.
    /// </summary>
    public Task<ActionResult> VerifyCertificateAsync(
        StaffActor actor, Guid id, bool record, string? note, CancellationToken ct) =>
        gw.CallAsync<ActionResult>("RevenueCompletenessAdmin." + nameof(VerifyCertificateAsync), true, [id, record, note], ct);

    /// <summary>Reject a certificate, with a note on why.</summary>
    public Task<ActionResult> RejectCertificateAsync(StaffActor actor, Guid id, string note, CancellationToken ct) =>
        gw.CallAsync<ActionResult>("RevenueCompletenessAdmin." + nameof(RejectCertificateAsync), true, [id, note], ct);

    /// <summary>The certificate's match candidates (what verifying would record it against).</summary>
    public Task<TdsCertificateMatch> MatchAsync(Guid id, CancellationToken ct) =>
        gw.CallAsync<TdsCertificateMatch>("RevenueCompletenessAdmin." + nameof(MatchAsync), false, [id], ct);

    // ----- write-off ----------------------------------------------------

    /// <summary>The accounting view of a write-off for the confirmation screen and its receipt.</summary>
    public Task<WriteOffView> WriteOffAsync(Invoice inv, CancellationToken ct) =>
        gw.CallAsync<WriteOffView>("RevenueCompletenessAdmin." + nameof(WriteOffAsync), true, [inv], ct);

    /// <summary>Write an invoice off, audited and activity-entry'd.</summary>
    public Task<ActionResult> RequestWriteOffAsync(
        StaffActor actor, Guid invoiceId, string code, string reason, CancellationToken ct, bool reverseGst = false, string? confirm = null) =>
        gw.CallAsync<ActionResult>("RevenueCompletenessAdmin." + nameof(RequestWriteOffAsync), true, [invoiceId, code, reason, reverseGst, confirm], ct);

    /// <summary>Only roles that can edit tax settings may write an invoice off.</summary>
    public static bool CanWriteOff(string? role) => TaxAdmin.CanEdit(role);

    // ----- churn reasons (Settings-configurable) -------------------------

    /// <summary>All churn reasons, for the settings editor.</summary>
    public Task<IReadOnlyList<ChurnReasonRow>> ChurnReasonsAsync(CancellationToken ct) =>
        gw.CallAsync<IReadOnlyList<ChurnReasonRow>>("RevenueCompletenessAdmin." + nameof(ChurnReasonsAsync), false, [], ct);

    /// <summary>Add or change a reason.</summary>
    public Task<ActionResult> SaveChurnReasonAsync(
        StaffActor actor, short? productId, string code, string label, bool asksCompetitor, short sort, CancellationToken ct) =>
        gw.CallAsync<ActionResult>("RevenueCompletenessAdmin." + nameof(SaveChurnReasonAsync), true, [productId, code, label, asksCompetitor, sort], ct);

    /// <summary>Turn a reason on or off in the drop-down.</summary>
    public Task<ActionResult> SetChurnReasonActiveAsync(StaffActor actor, int id, bool active, CancellationToken ct) =>
        gw.CallAsync<ActionResult>("RevenueCompletenessAdmin." + nameof(SetChurnReasonActiveAsync), true, [id, active], ct);

    // ----- the currency map --------------------------------------------

    /// <summary>A key for the form's currency map, from the price kind, the target and the sub-target.</summary>
    public static string Key(CurrencyPriceKind kind, int target, int sub) =>
        string.Create(System.Globalization.CultureInfo.InvariantCulture, $"{(byte)kind}:{target}:{sub}");

    /// <summary>Parse a key back; false for one that does not parse.</summary>
    public static bool TryKey(string? key, out CurrencyPriceKind kind, out int target, out int sub)
    {
        // Every out must be assigned before the first return, so the defaults are set up front.
        // kind stays default on any false result, because it is only written after every check
        // passes.
        kind = default;
        // On false, target can still hold a parsed value, because int.TryParse writes it even when
        // only the last part then fails. Callers should read the outs only after a true result.
        target = sub = 0;
        // A null key yields null parts and an empty key yields one part. Both fail the length test
        // below, so neither throws.
        var parts = key?.Split(':');
        // The key needs exactly three parts, so "a:b" and "1:2:3:4" are both rejected.
        // byte.TryParse rejects negatives and anything above 255, matching the byte cast in Key.
        // Enum.IsDefined then rejects a byte that names no CurrencyPriceKind member, which is what
        // the later cast would otherwise accept silently. The invariant culture matches Key's
        // formatting, so a key parses the same under any thread culture. NumberStyles.Integer
        // allows surrounding whitespace and a leading sign, so a part such as " 42" or "+42" still
        // parses. The round trip holds one way: any key Key produced parses back, and some
        // hand-written variants parse too. For example, Key with target 42 and sub 3 gives "<kind
        // byte>:42:3", which returns target 42 and sub 3.
        if (parts is not { Length: 3 }
            || !byte.TryParse(parts[0], System.Globalization.NumberStyles.Integer,
                              System.Globalization.CultureInfo.InvariantCulture, out var raw)
            || !Enum.IsDefined((CurrencyPriceKind)raw)
            || !int.TryParse(parts[1], System.Globalization.NumberStyles.Integer,
                             System.Globalization.CultureInfo.InvariantCulture, out target)
            || !int.TryParse(parts[2], System.Globalization.NumberStyles.Integer,
                             System.Globalization.CultureInfo.InvariantCulture, out sub))
        {
            // The out values are not meaningful here. kind is default, and target and sub may be
            // zero or a partly parsed value.
            return false;
        }

        // The cast is only reached once IsDefined has confirmed raw names a member, so kind is
        // always a named value on success.
        kind = (CurrencyPriceKind)raw;
        return true;
    }
}
