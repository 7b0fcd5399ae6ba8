using Alnotra.Core.Common.Enums;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Content;

/// <summary>
/// Records which announcements a workspace has seen, and names the audience states a workspace is in.
/// </summary>
public sealed class AnnouncementReachService
{
    private readonly IOpsGateway _gw;
    public AnnouncementReachService(IOpsGateway gw) => _gw = gw;

    public Task RecordSeenAsync(Guid tenantId, IReadOnlyCollection<int> announcementIds, CancellationToken ct = default) =>
        _gw.RunAsync("AnnouncementReachService.RecordSeenAsync", true, new object[] { tenantId, announcementIds }, ct);

    /// <summary>Fixed vocabulary of the audience states an announcement can be addressed to.</summary>
    public static readonly IReadOnlyList<string> BillingStates = new[] { "trial", "active", "past_due", "dunning", "suspended", "cancelled" };

    /// <summary>The audience states a workspace is in <b>right now</b>: its status, plus <c>dunning</c> when it has
    /// an overdue invoice. Dunning is an overlay on the status rather than a status, which is why it is its own entry.</summary>
    public static IReadOnlyList<string> StatesOf(TenantStatus status, bool hasOverdue)
    {
        var s = new List<string>();
        // A status with no mapping adds nothing, so the result can be empty or hold only dunning.
        string? v = status switch
        {
            TenantStatus.Trial => "trial",
            TenantStatus.Active => "active",
            TenantStatus.PastDue => "past_due",
            TenantStatus.Suspended => "suspended",
            TenantStatus.Cancelled => "cancelled",
            _ => null,
        };
        if (v is not null) s.Add(v);
        // Dunning always comes after the status. For example, PastDue with an overdue invoice
        // gives past_due, dunning.
        if (hasOverdue) s.Add("dunning");
        return s;
    }
}
