using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// A feature switch and how it is rolled out: to no one, to all, to targeted tenants or to a
/// percentage of tenants bucketed by the flag key.
/// </summary>
public class FeatureFlag
{
    public string FlagKey { get; set; } = null!;
    public FlagMode Mode { get; set; }

    /// <summary>Used only in Percentage mode; null reads as 0.</summary>
    public byte? RolloutPercent { get; set; }
}
