/*
 * Starts a readiness run through the ops gateway and also exposes a fixed list of things such a
 * run does not establish.
 */
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Ops;

public sealed class ReadinessService
{
    private readonly IOpsGateway _gw;
    public ReadinessService(IOpsGateway gw) { _gw = gw; }

    /// <summary>
    /// Passes true as the gateway flag and sends no arguments.
    /// </summary>
    public Task<IReadOnlyList<ReadinessResult>> RunAsync(CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<ReadinessResult>>("ReadinessService.RunAsync", true, Array.Empty<object?>(), ct);
    /// <summary>
    /// This list is static and uses no gateway, so it can be shown without running anything. Each
    /// entry states a gap and then, after a colon, where that gap is checked instead.
    /// </summary>
    public static readonly IReadOnlyList<string> NotProven = new[]
    {
        "That a backup can be restored: only a restore drill shows that (Operations → Backups).",
        "That messages reach people: the mail server answering is not delivery; see the message log and delivery receipts.",
        "That each product's own database and servers are healthy: products report their jobs here, not their databases.",
        "That the server has room to grow: disk, memory and CPU are watched on the server itself.",
        "That the site is reachable from outside: the uptime probes on the status page check that.",
    };
}
