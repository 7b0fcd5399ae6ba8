/*
 * Positional records carry new bounty and commission rule values into PartnerLedgerService, which
 * forwards them to its gateway, plus a row shape for qualifications without a bounty.
 */
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Partners;

public sealed record BountyRuleInput(short? ProductId, Alnotra.Core.Common.Enums.PartnerType? PartnerType, BountyTrigger Trigger, decimal Amount,
    DateOnly? ValidFrom, DateOnly? ValidTo, short? HoldDays = null, bool PerUnit = false);

/// <summary>
/// ThenRate and ThenDurationMonths default to null, so a caller may leave out the second rate
/// stage.
/// </summary>
public sealed record CommissionRuleInput(int PlanId, short ProductId, Alnotra.Core.Common.Enums.CommissionType Type, decimal Rate,
    short? DurationMonths, decimal? ThenRate = null, short? ThenDurationMonths = null);

public sealed record QualifiedWithoutBountyRow(Guid TenantId, string? UnitCode, Guid PartnerId, short ProductId,
    string Milestone, DateTime QualifiedAtUtc, string Why);
