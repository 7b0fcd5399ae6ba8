using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Alnotra.Core.Common.Reporting;

/// <summary>
/// Fakta SMS + kalkylerad kostnad för <c>/rapporter</c>-sidans
/// SMS-sektion. Kalkyleringen är redan snapshotad i projektionen.
/// De valfria metoderna returnerar null som standard tills read-
/// modellen exponeras.
/// </summary>
public interface IMessagingReportFacts
{
    /// <summary>
    /// Required member with no default body, so every implementation must supply counts itself,
    /// unlike the two optional queries below that return null by default. Both period bounds are in
    /// UTC.
    /// </summary>
    Task<IReadOnlyList<MessageCountFact>> CountsAsync(
        System.DateTime fromUtc, System.DateTime toUtc, CancellationToken ct = default);

    /// <summary>
    /// Also required. Yields per-tenant, per-channel sums taken from the cost snapshot in the
    /// projection rather than priced at query time, so results follow the snapshotted rates.
    /// </summary>
    Task<IReadOnlyList<MessageCostFact>> CostsAsync(
        System.DateTime fromUtc, System.DateTime toUtc, CancellationToken ct = default);

    // Aggregat: kostnad per tenant/produkt/kanal.
    // Standard: null → rapporten renderas "ej tillgänglig".
    Task<IReadOnlyList<MessageProviderCostFact>> ProviderCostsAsync(
        System.DateTime fromUtc, System.DateTime toUtc, CancellationToken ct = default)
        => Task.FromResult<IReadOnlyList<MessageProviderCostFact>>(null);

    // SMS-sammanställning per dag:
    // dag + tenant + produkt + kanal + status → antal. Standard: null.
    Task<IReadOnlyList<MessageDailyCountFact>> DailyCountsAsync(
        System.DateTime fromUtc, System.DateTime toUtc, CancellationToken ct = default)
        => Task.FromResult<IReadOnlyList<MessageDailyCountFact>>(null);
}

/// <summary>
/// Kalkylerad kostnad per tenant och kanal i perioden — snapshotsumma
/// (inte realtidskalkyl).
/// </summary>
public sealed record MessageCostFact(System.Guid TenantId,
    string Channel, int Units, decimal Cost);

/// <summary>
/// Kostnad per (tenant, produkt, kanal). <paramref name="Unpriced"/> =
/// antal enheter utan aktiv prissnapshot.
/// </summary>
public sealed record MessageProviderCostFact(System.Guid TenantId,
    short? ProductId, string Channel, int Messages, int Units,
    decimal Cost, int Unpriced);

/// <summary>
/// SMS per dag för prenumerationsrapporten: antal per dag, tenant,
/// produkt, kanal och status. Kostnadssats saknas medvetet.
/// </summary>
public sealed record MessageDailyCountFact(
    System.DateOnly Day,
    System.Guid TenantId,
    short? ProductId,
    string Channel,
    string Status,
    int Count);
