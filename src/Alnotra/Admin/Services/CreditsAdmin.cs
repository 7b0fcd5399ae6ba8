/*
 * Exposes tenant credit administration as thin wrappers that forward each operation to the ops
 * gateway, naming it by class and method and packing its arguments positionally into an object
 * array. Grant, approved-grant, revoke, decide and threshold calls pass true as the gateway's
 * second argument, while the view and lookups pass false. Static helpers supply the role check,
 * the sources staff may pick and invariant display formatting, and two records shape the returned
 * view.
 */
using System.Globalization;
using Alnotra.Core.Data.Billing;
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Admin.Services;

/// <summary>
/// The manual tenant credit the FINANCE staff used to grant by executing SQL against an
/// identifier pasted in from the portal's billing screen, guessing at a source string only the
/// database checked and getting the lifetime wrong. All of that now happens behind a form.
/// </summary>
public sealed class CreditsAdmin(IOpsGateway gw)
{
    public const string SubjectType = "Organisation";

    /// <summary>
    /// Six sources are offered to staff; PlanChange and CreditNote, which SourceText still labels,
    /// are not among them.
    /// </summary>
    public static readonly TenantCreditSource[] StaffSources =
    [
        TenantCreditSource.Goodwill, TenantCreditSource.SlaCredit, TenantCreditSource.Promotion,
        TenantCreditSource.Migration, TenantCreditSource.ProductSunset, TenantCreditSource.Other,
    ];

    /// <summary>
    /// Exact, case-sensitive match: "Finance" or a null role yields false.
    /// </summary>
    public static bool CanGrant(string role) => role is "superadmin" or "finance";

    /// <summary>Enter a grant whose approval request has been approved.</summary>
    public Task<ActionResult> GrantApprovedAsync(StaffActor actor, Guid organisationId,
        Guid requestId, CancellationToken ct)
        => gw.CallAsync<ActionResult>($"{nameof(CreditsAdmin)}.{nameof(GrantApprovedAsync)}", true,
            new object?[]
            {
                organisationId, requestId,
            }, ct);

    /// <summary>
    /// Operation names come from nameof, so this sends "CreditsAdmin.OrganisationOfTenantAsync" and
    /// renaming a method changes the name the gateway receives.
    /// </summary>
    public Task<Guid?> OrganisationOfTenantAsync(Guid tenantId, CancellationToken ct)
        => gw.CallAsync<Guid?>($"{nameof(CreditsAdmin)}.{nameof(OrganisationOfTenantAsync)}", false,
            new object?[]
            {
                tenantId,
            }, ct);

    /// <summary>
    /// The search text goes through unchanged, null included.
    /// </summary>
    public Task<IReadOnlyList<CreditOrgRow>> OrganisationsAsync(string? q, CancellationToken ct)
        => gw.CallAsync<IReadOnlyList<CreditOrgRow>>($"{nameof(CreditsAdmin)}.{nameof(OrganisationsAsync)}",
            false,
            new object?[]
            {
                q,
            }, ct);

    /// <summary>
    /// Arguments are positional, so organisation, credit and reason must stay in this order.
    /// </summary>
    public Task<ActionResult> RevokeAsync(StaffActor actor, Guid organisationId, Guid creditId,
        string reason, CancellationToken ct)
        => gw.CallAsync<ActionResult>($"{nameof(CreditsAdmin)}.{nameof(RevokeAsync)}", true,
            new object?[]
            {
                organisationId, creditId, reason,
            }, ct);

    /// <summary>
    /// Only the amount is sent; no organisation id travels with it.
    /// </summary>
    public Task<ActionResult> SaveThresholdAsync(StaffActor actor, decimal amount,
        CancellationToken ct)
        => gw.CallAsync<ActionResult>($"{nameof(CreditsAdmin)}.{nameof(SaveThresholdAsync)}", true,
            new object?[]
            {
                amount,
            }, ct);

    /// <summary>
    /// The approve flag and the optional note follow the two ids in the array.
    /// </summary>
    public Task<ActionResult> DecideAsync(StaffActor actor, Guid organisationId, Guid requestId,
        bool approve, string? note, CancellationToken ct)
        => gw.CallAsync<ActionResult>($"{nameof(CreditsAdmin)}.{nameof(DecideAsync)}", true,
            new object?[]
            {
                organisationId, requestId, approve, note,
            }, ct);

    public Task<CreditsView> ViewAsync(Guid organisationId, CancellationToken ct)
        => gw.CallAsync<CreditsView>($"{nameof(CreditsAdmin)}.{nameof(ViewAsync)}", false,
            new object?[]
            {
                organisationId,
            }, ct);

    /// <summary>The organisation behind a portal code, or null.</summary>
    public Task<Guid?> FindOrganisationAsync(string code, CancellationToken ct)
        => gw.CallAsync<Guid?>($"{nameof(CreditsAdmin)}.{nameof(FindOrganisationAsync)}", false,
            new object?[]
            {
                code,
            }, ct);

    /// <summary>
    /// The whole form object travels as one array element after the organisation id.
    /// </summary>
    public Task<ActionResult> GrantAsync(StaffActor actor, Guid organisationId,
        CreditGrantForm f, CancellationToken ct)
        => gw.CallAsync<ActionResult>($"{nameof(CreditsAdmin)}.{nameof(GrantAsync)}", true,
            new object?[]
            {
                organisationId, f,
            }, ct);

    /// <summary>
    /// Four sources get spaced labels; any other value uses its enum name, so Goodwill shows as
    /// "Goodwill".
    /// </summary>
    public static string SourceText(TenantCreditSource s) => s switch
    {
        TenantCreditSource.SlaCredit => "SLA credit",
        TenantCreditSource.PlanChange => "Plan change",
        TenantCreditSource.CreditNote => "Credit note",
        TenantCreditSource.ProductSunset => "Product sunset",
        _ => s.ToString(),
    };

    /// <summary>
    /// Invariant culture keeps a dot separator and two decimals on any server culture: 12.5 gives
    /// "12.50", 1234.567 gives "1234.57".
    /// </summary>
    public static string Amount(decimal v) => v.ToString("0.00", CultureInfo.InvariantCulture);
}

/// <summary>
/// The view data for one organisation: its balance, credits, uses, approvals and workspaces, plus
/// the ApprovalAbove amount.
/// </summary>
public sealed record CreditsView(Guid OrganisationId, string Code, string Name, decimal Balance,
    IReadOnlyList<CreditRow> Credits, IReadOnlyList<CreditUseRow> Uses,
    IReadOnlyList<CreditApprovalRow> Approvals,
    IReadOnlyList<(Guid TenantId, string WorkspaceId, short Slug)> Workspaces,
    decimal ApprovalAbove);

/// <summary>
/// Amount is nullable, so an approval row may carry no amount.
/// </summary>
public sealed record CreditApprovalRow(Guid Id, decimal? Amount, string Summary, string RequestedBy,
    Guid RequestedById, DateTime RequestedAtUtc, ApprovalStatus Status, DateTime ExpiresAtUtc);
