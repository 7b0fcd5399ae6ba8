namespace Alnotra.Core.Data.Plans;

/// <summary>One feature whose existing usage already exceeds the limit being applied, with its usage.</summary>
public sealed record LimitExcess(string Feature, string Name, string? Unit, decimal Used, long NewLimit)
{
    /// <summary>How far the current usage overshoots the limit being applied.</summary>
    public decimal Over => Math.Max(0, Used - NewLimit);
}

/// <summary>Per-workspace Units view: active units (adapter-defined count)
/// against the plan quantity. <see cref="Over"/> is informational.</summary>
public sealed record UnitsView(
    string Feature, string FeatureName, int ActiveUnits, int? Quantity, string? UnitLabel,
    bool PerUnitPlan, Alnotra.Core.Data.Entities.UnitsOverQuantityAction Policy)
{
    /// <summary>Whether active units exceed a per-unit plan's paid quantity.</summary>
    public bool Over => PerUnitPlan && Quantity is { } q && ActiveUnits > q;
}

/// <summary>How many workspaces were synced and how many usage rows were written.</summary>
public sealed record UnitSyncResult(int Workspaces, int Written);
