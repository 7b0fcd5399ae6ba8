namespace Alnotra.Messaging.Entities;

/// <summary>
/// One provider submission attempt — a notification can produce more than one (a failover or
/// a second account), so this is deliberately 1:N against the notifications log.
/// Carries both the tenant-scoped <c>NotificationLogId</c> and the cross-log
/// <c>ClientReference</c>.
/// </summary>
public class ProviderMessageAttempt
{
    public long ProviderMessageAttemptId { get; set; }
    public Guid TenantId { get; set; }
    /// <summary>
    /// Several attempts can share one NotificationLogId; AttemptNumber tells them apart and orders
    /// them.
    /// </summary>
    public long NotificationLogId { get; set; }
    public int ProviderAccountId { get; set; }
    public string Channel { get; set; } = null!;
    public string ProviderCode { get; set; } = null!;
    public int AttemptNumber { get; set; }

    /// <summary>The outbound reference sent with the request; not unique across the
    /// platform on its own.</summary>
    public string ClientReference { get; set; } = null!;

    /// <summary>
    /// Nullable, because an attempt with no provider response has no provider identifier to store.
    /// </summary>
    public string? ProviderMessageId { get; set; }
    /// <summary>
    /// Nullable for the same reason: a connection error or a timeout yields no HTTP status.
    /// </summary>
    public int? HttpStatusCode { get; set; }

    /// <summary>RESPONSE_RECEIVED · HTTP_ERROR · CONNECTION_ERROR · TIMEOUT · AUTH_ERROR · INVALID_NUMBER · VALIDATION_ERROR.
    /// A separate, earlier-moment outcome from <see cref="DlrStatus"/>.</summary>
    public string? Outcome { get; set; }

    /// <summary>Masked on write — never a raw credential value.</summary>
    public string? ErrorCode { get; set; }

    public string? ErrorDetail { get; set; }

    /// <summary>The exact request body handed to the provider, secrets masked.</summary>
    public string? RequestSnapshot { get; set; }

    /// <summary>The raw provider response, secrets masked.</summary>
    public string? ResponseSnapshot { get; set; }

    /// <summary>SMS segment count parsed from the provider's own receipt, never
    /// re-derived. 0 for every non-SMS channel.</summary>
    public int SegmentCount { get; set; }

    /// <summary>The provider submission call's own wall-clock time.</summary>
    public int DurationMs { get; set; }

    /// <summary>
    /// When submission started. The Dlr fields below stay null until a delivery receipt is posted
    /// back for this attempt.
    /// </summary>
    public DateTime AttemptedAtUtc { get; set; }

    /// <summary>The final delivery status the provider's DLR webhook posted back to this
    /// attempt (Delivered/Failed/…). Distinct from <see cref="Outcome"/> above, which
    /// records whether the provider ACCEPTED the request at submission time.
    /// </summary>
    public string? DlrStatus { get; set; }
    public string? DlrErrorCode { get; set; }
    public string? DlrDetail { get; set; }
    public DateTime? DlrReceivedAtUtc { get; set; }
    public DateTime? DeliveredAtUtc { get; set; }

    /// <summary>Navigation to the owning account.</summary>
    public ProviderAccount ProviderAccount { get; set; } = null!;
}
