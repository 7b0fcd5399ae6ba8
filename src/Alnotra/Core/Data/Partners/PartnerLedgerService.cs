/*
 * Passes each ledger, rule and statement operation to an ops gateway as a call named after the
 * method, with its arguments packed in an object array, and keeps a few pure static helpers.
 * RuleFor keeps only active rules whose product and partner type match or are null. When a date is
 * given, each rule's bounds must also include it, and a null bound is open. It then ranks
 * product-specific rules first, type-specific next and the highest Id last. For product 3, a rule
 * for product 3 with no type beats a rule with no product for the matching type, even though the
 * latter names the type.
 */
using System.Linq;
using Alnotra.Core.Common.Results;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Partners;

/// <summary>Partner commission ledger + bounty rules — the rule CRUD, the rule-resolution function (`RuleFor`),
/// the statement number, and the statement projection itself live here.</summary>
public sealed class PartnerLedgerService
{
    public const string RepaidPrefix = "repaid";
    /// <summary>
    /// Every instance method relies on this gateway, and the constructor is the only place it is
    /// set.
    /// </summary>
    private readonly global::Alnotra.Ops.Contracts.IOpsGateway _gw;

    public PartnerLedgerService(global::Alnotra.Ops.Contracts.IOpsGateway gw) => _gw = gw;

    public Task<Result<BountyRule>> AddBountyRuleAsync(BountyRuleInput i, Guid by, CancellationToken ct = default) => _gw.CallAsync<Result<BountyRule>>("PartnerLedgerService.AddBountyRuleAsync", true, new object?[] { i }, ct);
    /// <summary>
    /// Read-only listings send an empty argument array.
    /// </summary>
    public Task<IReadOnlyList<BountyRule>> BountyRulesAsync(CancellationToken ct = default) => _gw.CallAsync<IReadOnlyList<BountyRule>>("PartnerLedgerService.BountyRulesAsync", false, new object?[] { }, ct);
    public Task<IReadOnlyList<CommissionRule>> CommissionRulesAsync(CancellationToken ct = default) => _gw.CallAsync<IReadOnlyList<CommissionRule>>("PartnerLedgerService.CommissionRulesAsync", false, new object?[] { }, ct);
    public Task<IReadOnlyList<ImportedStatementRow>> ImportedStatementsAsync(Guid partnerId, CancellationToken ct = default) => _gw.CallAsync<IReadOnlyList<ImportedStatementRow>>("PartnerLedgerService.ImportedStatementsAsync", true, new object?[] { partnerId }, ct);
    public Task<Result<CommissionRule>> SaveCommissionRuleAsync(CommissionRuleInput i, Guid by, CancellationToken ct = default) => _gw.CallAsync<Result<CommissionRule>>("PartnerLedgerService.SaveCommissionRuleAsync", true, new object?[] { i }, ct);
    public Task<Result> SetBountyRuleActiveAsync(int id, bool active, Guid by, CancellationToken ct = default) => _gw.CallAsync<Result>("PartnerLedgerService.SetBountyRuleActiveAsync", true, new object?[] { id, active }, ct);
    public Task<Result> SetCommissionRuleActiveAsync(int id, bool active, Guid by, CancellationToken ct = default) => _gw.CallAsync<Result>("PartnerLedgerService.SetCommissionRuleActiveAsync", true, new object?[] { id, active }, ct);
    /// <summary>
    /// The partner and date range reach the gateway unchanged, and the statement comes back wrapped
    /// in a Result.
    /// </summary>
    public Task<Result<CommissionStatement>> StatementAsync(Guid partnerId, DateOnly from, DateOnly to, CancellationToken ct = default) => _gw.CallAsync<Result<CommissionStatement>>("PartnerLedgerService.StatementAsync", false, new object?[] { partnerId, from, to }, ct);

    /// <summary>The active bounty rule for a product, preferring a partner-type-specific rule over a generic one.</summary>
    public static BountyRule? RuleFor(IEnumerable<BountyRule> rules, short productId, Alnotra.Core.Common.Enums.PartnerType partnerType, DateOnly? on = null)
        => rules.Where(r => r.IsActive && (on is null || (r.ValidFrom is null || r.ValidFrom <= on) && (r.ValidTo is null || r.ValidTo >= on))
             && (r.ProductId is null || r.ProductId == productId) && (r.PartnerType is null || r.PartnerType == partnerType))
            .OrderByDescending(r => r.ProductId is not null).ThenByDescending(r => r.PartnerType is not null).ThenByDescending(r => r.Id).FirstOrDefault();

    /// <summary>
    /// Both dates are written as eight digits (year, month, day), so a given partner code and range
    /// always give the same number.
    /// </summary>
    public static string StatementNumber(string partnerCode, DateOnly from, DateOnly to) => $"CS/{partnerCode}/{from:yyyyMMdd}-{to:yyyyMMdd}";
    /// <summary>
    /// Recredit is shown with a hyphen, and Commission or any unlisted kind falls through to
    /// "Commission".
    /// </summary>
    public static string Kind(CommissionKind k) => k switch { CommissionKind.Bounty => "Bounty", CommissionKind.Clawback => "Clawback", CommissionKind.Recredit => "Re-credit", _ => "Commission" };
}
