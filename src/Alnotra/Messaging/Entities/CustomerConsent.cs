namespace Alnotra.Messaging.Entities;

/// <summary>
/// Marketing consent for a customer — <b>the send-time authority</b>, not a display
/// preference.
///
/// <para/>Keyed by <c>(TenantId, CustomerId)</c>. <c>TenantId</c> is redundant with the
/// customer's own tenant and exists so that a sweep over <see cref="AnonymisedAtUtc"/>
/// can enumerate by tenant without joining through the customer table first.
/// </summary>
public class CustomerConsent
{
    /// <summary>
    /// Part of the key with CustomerId. It must equal the customer's own tenant, because the
    /// retention sweep enumerates by this copy instead of joining to the customer.
    /// </summary>
    public Guid TenantId { get; set; }
    public Guid CustomerId { get; set; }

    /// <summary>
    /// Defaults to true. A customer cannot be made unable to receive their own repair
    /// updates.
    /// </summary>
    public bool ConsentTransactional { get; set; } = true;

    /// <summary>
    /// <b>Marketing is opt-IN.</b> A marketing message needs affirmative consent.
    /// Withdrawal is <c>false</c> plus <see cref="WithdrawnAtUtc"/>.
    /// </summary>
    public bool ConsentMarketing { get; set; }

    /// <summary>When marketing consent was withdrawn.</summary>
    public DateTime? WithdrawnAtUtc { get; set; }

    /// <summary>Set by the anonymise sweep once tenant retention elapses.</summary>
    public DateTime? AnonymisedAtUtc { get; set; }

    /// <summary>
    /// Free text; nothing in this type limits its values.
    /// </summary>
    public string? Source { get; set; }
    public DateTime CreatedAtUtc { get; set; }
    public DateTime UpdatedAtUtc { get; set; }
}
