namespace Alnotra.Core.Data.Ops;

/// <summary>The weighted inputs to an organisation's health score, with the thresholds below which a score
/// counts as at risk or critical.</summary>
public sealed record HealthWeights(
    int Activity,
    int Payment,
    int Tickets,
    int Usage,
    int AtRiskBelow,
    int CriticalBelow);
