using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Plans;

/// <summary>
/// One subscription's price move: priced at its subscribing version against
/// the plan's newest version. Amounts are null when either side can't be
/// priced.
/// </summary>
public sealed record VersionMigrationRow(
    Guid SubscriptionId,
    Guid TenantId,
    string Workspace,
    int FromPlanId,
    int FromVersion,
    BillingCycle Cycle,
    int? Quantity,
    decimal? CurrentAmount,
    decimal? LatestAmount,
    DateOnly PeriodEnd,
    bool MovesAtRenewal);
