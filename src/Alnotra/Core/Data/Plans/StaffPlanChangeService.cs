namespace Alnotra.Core.Data.Plans;

/// <summary>
/// The limits of a plan change made by staff.
/// </summary>
public sealed class StaffPlanChangeService
{
    /// <summary>The longest trial, in days.</summary>
    public const int MaxTrialDays = 90;

    /// <summary>The farthest ahead a change may be dated -- a year.</summary>
    public const int MaxDaysAhead = 365;
}
