using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace Alnotra.Core.Data.EndUsers;

/// <summary>
/// A one-time code issued to an end user for one named purpose — login, verify a
/// change, reset a password. The code itself is never stored: only its hash,
/// which is what is compared on <c>verify-otp</c>.
///
/// The purpose is chosen by the app at send time, so a product gains a new
/// purpose without a database change or a product release.
/// </summary>
public class EndUserOtpRequest
{
    public Guid Id { get; set; }
    /// <summary>
    /// ProductId and Purpose carry the same pair that keys EndUserOtpPurpose.
    /// </summary>
    public short ProductId { get; set; }

    /// <summary>Why the code was sent — the product's own word, e.g. <c>login</c> or <c>password_reset</c>.</summary>
    public string Purpose { get; set; } = null!;

    /// <summary>E.164 mobile number the code was sent to. Never rendered onto the success page.</summary>
    public string Mobile { get; set; } = null!;

    /// <summary>HMAC-SHA256 of the code under the server pepper. The plaintext is sent once and forgotten.</summary>
    public byte[] CodeHash { get; set; } = null!;

    public string Locale { get; set; } = null!;
    /// <summary>
    /// This is nullable, so readers must handle a request with no recorded address.
    /// </summary>
    public string? IpAddress { get; set; }

    /// <summary>
    /// Both timestamps are UTC, so compare them with a UTC clock. A local-time comparison shifts
    /// expiry by the server's offset.
    /// </summary>
    public DateTime CreatedAtUtc { get; set; }
    public DateTime ExpiresAtUtc { get; set; }

    /// <summary>Wrong-code attempts against this one code. Locks the code at 3.</summary>
    public byte Attempts { get; set; }

    public DateTime? VerifiedAtUtc { get; set; }

    /// <summary>Links to Alnotra.Notification's NOTIFICATION_LOG, which holds the delivery receipt.</summary>
    public long? NotificationLogId { get; set; }

    public EndUserOtpStatus Status { get; set; }
}
