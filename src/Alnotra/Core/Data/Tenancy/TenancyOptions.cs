namespace Alnotra.Core.Data.Tenancy;

/// <summary>Knobs for the tenancy lifecycle (signup trial length, soft-delete retention), read from the
/// <c>Tenancy</c> config section; defaults are a 14-day trial and 30-day retention.</summary>
public sealed class TenancyOptions
{
    /// <summary>
    /// Must match the configuration section name; if they differ, nothing binds and the 14-day and
    /// 30-day defaults stay in effect.
    /// </summary>
    public const string Section = "Tenancy";

    /// <summary>Days allotted to a self-serve signup tenant in <c>trial</c>.</summary>
    public int TrialDays { get; set; } = 14;

    /// <summary>Days a cancelled tenant is retained before it is deleted.</summary>
    public int CancelledRetentionDays { get; set; } = 30;
}
