/*
 * Forwards each partner-programme operation to the ops gateway. Every public method packs its
 * arguments into an object array in a fixed order and passes it to the gateway's CallAsync with a
 * "PartnerService." operation name and a boolean flag. It then returns whatever that call yields.
 * The service holds no state other than the gateway, so calls do not depend on each other and can
 * run in any order. The flag is false for search, detail, plan, plan-count, asset and referral-use
 * reads. It is true for the payouts listing and for every create, save, status, link and payment
 * operation.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Alnotra.Ops.Contracts;
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Common.Results;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Partners;

/// <summary>
/// Partner programme operations, forwarded to the ops gateway.
/// </summary>
public sealed class PartnerService
{
    /// <summary>Referral code alphabet: no 0/O, 1/I/L.</summary>
    public const string CodeAlphabet = "ABCDEFGHJKMNPQRSTUVWXYZ23456789";

    /// <summary>
    /// This is the only field. The constructor sets it once, and every method sends its call
    /// through it.
    /// </summary>
    private readonly IOpsGateway _gw;

    public PartnerService(IOpsGateway gw) => _gw = gw;

    // ----------------------------------------------------------------- search / detail

    public Task<IReadOnlyList<PartnerRow>> SearchAsync(PartnerListFilter f, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<PartnerRow>>("PartnerService.SearchAsync", false, new object[] { f }, ct);

    /// <summary>
    /// The partner id is the only argument. The result type allows null, so callers must be ready
    /// to get no detail back.
    /// </summary>
    public Task<PartnerDetail?> DetailAsync(Guid id, CancellationToken ct = default)
        => _gw.CallAsync<PartnerDetail?>("PartnerService.DetailAsync", false, new object[] { id }, ct);

    // ----------------------------------------------------------------- reads

    public Task<IReadOnlyList<CommissionPlan>> PlansAsync(CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<CommissionPlan>>("PartnerService.PlansAsync", false, Array.Empty<object>(), ct);

    /// <summary>Partner counts per assigned plan.</summary>
    public Task<IReadOnlyDictionary<int, int>> PartnersPerPlanAsync(CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyDictionary<int, int>>("PartnerService.PartnersPerPlanAsync", false, Array.Empty<object>(), ct);

    /// <summary>
    /// Both filters go into the array even when null. This keeps the array at two entries,
    /// partnerId first and status second. Unlike the other reads here, this one passes true as the
    /// gateway flag.
    /// </summary>
    public Task<IReadOnlyList<PayoutRow>> PayoutsAsync(Guid? partnerId, PayoutStatus? status, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<PayoutRow>>("PartnerService.PayoutsAsync", true, new object[] { partnerId, status }, ct);

    // ----------------------------------------------------------------- plans + assets

    /// <summary>Create (id == null) or edit a plan.</summary>
    public async Task<Result<CommissionPlan>> SavePlanAsync(int? id, CommissionPlanInput i, Guid by, CancellationToken ct = default)
        => await _gw.CallAsync<Result<CommissionPlan>>("PartnerService.SavePlanAsync", true, new object[] { id, i }, ct);

    /// <summary>
    /// Sends two entries, id then active. The plain Result reports success or failure from the
    /// gateway and carries no value.
    /// </summary>
    public async Task<Result> SetPlanActiveAsync(int id, bool active, Guid by, CancellationToken ct = default)
        => await _gw.CallAsync<Result>("PartnerService.SetPlanActiveAsync", true, new object[] { id, active }, ct);

    /// <summary>
    /// The gateway is asked for unnamed tuples. The names Asset, FileName and Downloads are applied
    /// by position only, so the element order in both type arguments must stay the same.
    /// </summary>
    public async Task<IReadOnlyList<(PartnerAsset Asset, string FileName, long Downloads)>> AssetsAsync(bool activeOnly, CancellationToken ct = default)
        => await _gw.CallAsync<IReadOnlyList<(PartnerAsset, string, long)>>("PartnerService.AssetsAsync", false, new object[] { activeOnly }, ct);

    /// <summary>Links an already uploaded file as a partner asset.</summary>
    public async Task<Result<PartnerAsset>> AddAssetAsync(short? productId, string title, string? category, Guid fileId, Guid? by, CancellationToken ct = default)
        => await _gw.CallAsync<Result<PartnerAsset>>("PartnerService.AddAssetAsync", true, new object[] { productId, title, category, fileId }, ct);

    /// <summary>
    /// Uses the same two-entry order, id then active, as SetPlanActiveAsync. Keep the two methods
    /// aligned if either array changes.
    /// </summary>
    public async Task<Result> SetAssetActiveAsync(int id, bool active, CancellationToken ct = default)
        => await _gw.CallAsync<Result>("PartnerService.SetAssetActiveAsync", true, new object[] { id, active }, ct);

    // ----------------------------------------------------------------- create (by staff / after application)

    /// <summary>Create a partner on behalf of staff, with a type, tier and optional plan.</summary>
    public async Task<Result<Partner>> CreateByStaffAsync(PartnerDetailsInput i, PartnerType type, PartnerTier tier, int? planId, Guid by, CancellationToken ct = default)
        => await _gw.CallAsync<Result<Partner>>("PartnerService.CreateByStaffAsync", true, new object[] { i, type, tier, planId }, ct);

    // ----------------------------------------------------------------- review

    /// <summary>Approve a partner with a tier and plan.</summary>
    public async Task<Result<Partner>> ApproveAsync(Guid id, int? planId, PartnerTier tier, Guid? by, string? reason = null, CancellationToken ct = default)
        => await _gw.CallAsync<Result<Partner>>("PartnerService.ApproveAsync", true, new object[] { id, planId, tier, reason }, ct);

    /// <summary>
    /// The reason is sent even when null, so the array always holds three entries: id, status,
    /// reason.
    /// </summary>
    public async Task<Result<Partner>> SetStatusAsync(Guid id, PartnerStatus status, Guid? by, string? reason = null, CancellationToken ct = default)
        => await _gw.CallAsync<Result<Partner>>("PartnerService.SetStatusAsync", true, new object[] { id, status, reason }, ct);

    /// <summary>Edit a partner's details. Returns the list of changed fields.</summary>
    public async Task<Result<IReadOnlyList<PartnerFieldChange>>> UpdateDetailsAsync(Guid id, PartnerDetailsInput i, Guid by, CancellationToken ct = default)
        => await _gw.CallAsync<Result<IReadOnlyList<PartnerFieldChange>>>("PartnerService.UpdateDetailsAsync", true, new object[] { id, i }, ct);

    /// <summary>Set the partner's referral code.</summary>
    public async Task<Result<Partner>> SetReferralCodeAsync(Guid partnerId, string code, string reason, Guid by, CancellationToken ct = default)
        => await _gw.CallAsync<Result<Partner>>("PartnerService.SetReferralCodeAsync", true, new object[] { partnerId, code, reason }, ct);

    /// <summary>Whether the partner's referral code is in use.</summary>
    public async Task<bool> ReferralCodeUsedAsync(Guid partnerId, CancellationToken ct = default)
        => await _gw.CallAsync<bool>("PartnerService.ReferralCodeUsedAsync", false, new object[] { partnerId }, ct);

    /// <summary>Link the partner to an organisation.</summary>
    public async Task<Result> LinkOrganisationAsync(Guid partnerId, string organisationCode, CancellationToken ct = default)
        => await _gw.CallAsync<Result>("PartnerService.LinkOrganisationAsync", true, new object[] { partnerId, organisationCode }, ct);

    // ----------------------------------------------------------------- payout runs

    /// <summary>Group a pay period into partner payouts. Returns the number of payouts created.</summary>
    public async Task<int> GeneratePayoutsAsync(DateOnly from, DateOnly to, Guid? by, CancellationToken ct = default)
        => await _gw.CallAsync<int>("PartnerService.GeneratePayoutsAsync", true, new object[] { from, to }, ct);

    /// <summary>Record payment against a payout.</summary>
    public async Task<Result<PartnerPayout>> MarkPaidAsync(Guid id, string? utr, DateOnly paidOn, Guid? by, CancellationToken ct = default)
        => await _gw.CallAsync<Result<PartnerPayout>>("PartnerService.MarkPaidAsync", true, new object[] { id, utr, paidOn }, ct);
}
