namespace Alnotra.Messaging.Entities;

/// <summary>
/// A recipient platform-staff have decided not to send to — <b>one</b> suppression list for
/// every tenant and every channel: a blocked number or address receives nothing further
/// from any tenant.
///
/// <para/>No tenant may remove an entry — only a platform-staff member may lift
/// <see cref="Suppressed"/>, and a reinstated entry keeps its row (and the reason the original
/// decision was taken) rather than being deleted.
///
/// <para/>Storage: <see cref="AddressDigits"/> is the canonical digits form, never the raw
/// number. For WhatsApp it is the same digits form plus a <c>wa:</c> prefix.
/// </summary>
public class SuppressedAddress
{
    /// <summary>
    /// The same number blocked on SMS and on WhatsApp is two rows, with AddressDigits D and wa:D.
    /// Because the check is a straight equality, one channel's entry never matches the other.
    /// </summary>
    public long SuppressedAddressId { get; set; }

    /// <summary><c>SMS</c>, <c>WhatsApp</c> or <c>Email</c>.</summary>
    public string Channel { get; set; } = null!;

    /// <summary>Canonical digits form for SMS/WhatsApp (see this class's summary), the
    /// lower-cased, trimmed address for Email — the shape the matching send path produces at
    /// enqueue time, so the send-time check is a straight equality.</summary>
    public string AddressDigits { get; set; } = null!;

    /// <summary>Masked form, for display and reporting only.</summary>
    public string AddressMasked { get; set; } = null!;

    /// <summary><c>true</c> suppresses; <c>false</c> means staff have reviewed and
    /// reinstated this address — the row itself is kept as the audit trail.</summary>
    public bool Suppressed { get; set; }

    /// <summary>
    /// Suppressed above has no initialiser, so a new row starts as false, which reads as
    /// reinstated. A new block must set it to true explicitly.
    /// </summary>
    public DateTime RecordedAtUtc { get; set; }

    /// <summary>The staff member who recorded this entry; otherwise
    /// <see cref="SourceInboundMessageId"/> names the inbound reply it came from.</summary>
    public Guid? RecordedByPlatformStaffId { get; set; }

    /// <summary>See <see cref="RecordedByPlatformStaffId"/>.</summary>
    public long? SourceInboundMessageId { get; set; }

    /// <summary><c>STOP</c>, <c>CANCEL</c>, <c>UNSUBSCRIBE</c> or <c>END</c> for a decision
    /// taken from an inbound reply; free text (a carrier feed's own code, an operator's note)
    /// otherwise.</summary>
    public string? Reason { get; set; }
}
