/*
 * Bundles a restore drill with its tenant, assertion checklist and RPO/RTO targets, and derives
 * completion and pass state from the assertions.
 */
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Ops;

/// <summary>A drill with its assertion checklist.</summary>
public sealed record DrillDetail(
    RestoreDrill Drill,
    string Tenant,
    IReadOnlyList<RestoreDrillAssertion> Assertions,
    int TargetRpo,
    int TargetRto)
{
    public IReadOnlyList<RestoreDrillAssertion> Assertions { get; init; } = Assertions;

    /// <summary>
    /// An empty checklist counts as unanswered, so a drill with no assertions is never complete.
    /// </summary>
    public bool AllAnswered => Assertions.Count > 0 && Assertions.All(a => a.Passed is not null);

    /// <summary>
    /// True only with at least one assertion and every Passed set to true.
    /// </summary>
    public bool AllPassed => AllAnswered && Assertions.All(a => a.Passed == true);
}
