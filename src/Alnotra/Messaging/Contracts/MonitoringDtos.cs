namespace Alnotra.Messaging.Contracts;

/// <summary>
/// Platform-wide delivery visibility: per-tenant sent/delivered/unsuccessful
/// counts, suspended gateways, the unpriced-message backlog and the platform
/// account's own in-flight counter — all scoped to one UTC window. For the
/// provider window (<see cref="FromUtc"/> / <see cref="ToUtc"/>) the SENT / DELIVERED /
/// UNSUCCESSFUL columns follow the transition-time convention
/// (<c>MessageSentAtUtc</c> / <c>DeliveredAtUtc</c> / <c>FailedAtUtc</c>), so a row that
/// left IN_FLIGHT outside the window still counts once (the within-window
/// semantics). SUCCESS RATE stays window-bounded. <c>PlatformInFlight</c> is
/// NOT window-bounded — it is the live count of IN_FLIGHT rows under the
/// platform account right now.
/// </summary>
public sealed record CommunicationMonitorDto
{
    /// <summary>
    /// Nothing here enforces that both values have DateTimeKind.Utc or that FromUtc precedes ToUtc;
    /// whoever builds the record must keep that.
    /// </summary>
    public DateTime FromUtc { get; init; }
    public DateTime ToUtc { get; init; }
    /// <summary>
    /// Defaults to an empty list, so a window with no tenant activity serializes as an empty array
    /// rather than null. Init-only stops reassignment, but the list itself stays mutable.
    /// </summary>
    public List<TenantDeliveryDto> Tenants { get; init; } = new();
    public List<SuspendedGatewayDto> SuspendedGateways { get; init; } = new();

    /// <summary>
    /// Counted across ALL time, not the window — the backlog is "messages
    /// waiting right now", not "during this window".
    /// </summary>
    public int UnpricedMessages { get; init; }

    /// <summary>Pending credit requests across ALL tenants (not window-bounded — they're a live queue awaiting action).</summary>
    public List<PlatformCreditRequestDto> PendingCreditRequests { get; init; } = new();

    /// <summary>
    /// Count of OutboundMessages currently <c>IN_FLIGHT</c> under the
    /// platform account. NOT window-bounded: the in-flight state is a
    /// non-terminal lifecycle marker with no dedicated timestamp, so
    /// counting the platform's own in-flight traffic "within the window"
    /// has no well-defined anchor. 0 on a fresh install (no operator ever
    /// requested a delivery-status sync OR no background receipt-polling
    /// worker has flipped its first row yet).
    /// </summary>
    public int PlatformInFlight { get; init; }

    /// <summary>
    /// A plain flag: the record does not derive it from UnpricedMessages or any other field, so
    /// whoever builds the DTO must set it.
    /// </summary>
    public bool BacklogWarning { get; init; }
}

/// <summary>
/// Positional record: construction depends on argument order. Swapping two of the adjacent int
/// counts still compiles and silently misreports those columns.
/// </summary>
public sealed record TenantDeliveryDto(
    Guid TenantId,
    string TenantName,
    int Total,
    int Sent,
    int Delivered,
    int Unsuccessful,
    int InFlight,
    int HeldForCredit,
    int AwaitingReconciliation,
    decimal SuccessRatePercentage,
    decimal Balance);

/// <summary>
/// A <c>CommunicationAccount</c> halted because of a post-send reconciliation
/// or suspense problem (a gateway reported a successful send but its local
/// config is broken — active template but no master). <c>TenantId</c> /
/// <c>TenantName</c> are null for the platform account row itself.
/// </summary>
public sealed record SuspendedGatewayDto(
    int ProviderAccountId,
    string DisplayName,
    Guid? TenantId,
    string? TenantName,
    string? SuspendedReason,
    DateTime? SuspendedAt,
    int WaitingMessages);

/// <summary>
/// A pending credit request — visible to platform admins in the
/// monitoring panel. The platform admin approves or rejects via the
/// dedicated endpoint; this DTO is purely a read shape.
/// </summary>
public sealed record PlatformCreditRequestDto(
    int CommunicationCreditRequestId,
    Guid TenantId,
    string TenantName,
    decimal RequestedAmount,
    string? RequestNote,
    decimal CurrentBalance,
    DateTime RequestedAtUtc);
