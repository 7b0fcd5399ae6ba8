using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Plans;

/// <summary>
/// The outcome of a plan change made by staff: the plan and cycle, the date it takes effect,
/// whether it waits for renewal (<see cref="Scheduled"/>), when a trial ends and the price.
/// </summary>
public sealed record StaffPlanChangeResult(
    string PlanName,
    BillingCycle Cycle,
    DateOnly EffectiveOn,
    bool Scheduled,
    DateOnly? TrialEndsOn,
    decimal? Price);
