namespace Alnotra.Messaging.Entities;

/// <summary>
/// System + staff write audit.
/// </summary>
public class AuditLog
{
    public long AuditLogId { get; set; }

    /// <summary>Null for an untenanted system action.</summary>
    public Guid? TenantId { get; set; }

    /// <summary>Set for a user-intent action (blast send, template edit); null for pure
    /// infrastructure actions (a backlog tick, an ingestion cycle).</summary>
    public Guid? UserId { get; set; }

    /// <summary>Set instead of <see cref="UserId"/> for a platform-staff action.</summary>
    public Guid? PlatformStaffId { get; set; }

    public string? EntityName { get; set; }
    /// <summary>
    /// Held as a string so int, long and Guid keys all fit one column; compare it as text.
    /// </summary>
    public string? EntityId { get; set; }
    public string? Action { get; set; }

    /// <summary>Already masked at write time — never a raw password/key/bank/credential value.</summary>
    public string? ChangesJson { get; set; }

    public DateTime OccurredAt { get; set; }
    public string? IpAddress { get; set; }
}
