namespace Alnotra.Core.Data.Plans;

/// <summary>What one sealed-period limit scan did to its tenants: opened over-limit work, enforced it,
/// resolved what is back within limits. A zero count is the common (healthy) case.</summary>
public sealed record LimitScanResult(int Opened, int Enforced, int Resolved);
