namespace Alnotra.Messaging.Entities;

/// <summary>
/// A per-product sender identity — the platform-owned email address a product's own
/// <b>business</b> outbound mail (estimate-out, invoice-out) sends from, distinct from
/// <see cref="SmtpAccount"/>, the shared relay connection.
///
/// <para/>Keyed by <see cref="ProductId"/> and <see cref="Category"/>: one address per
/// (product, category).
/// </summary>
public class SenderIdentity
{
    /// <summary>
    /// Whitespace-only values count as missing. FromAddress defaults to empty, so a new row fails
    /// this check until an address is set.
    /// </summary>
    public bool IsUsable =>
        IsEnabled &&
        !string.IsNullOrWhiteSpace(FromAddress) &&
        !string.IsNullOrWhiteSpace(Username) &&
        !string.IsNullOrWhiteSpace(PasswordEncrypted);

    public int SenderIdentityId { get; set; }

    /// <summary>Null is reserved for a global row.</summary>
    public short? ProductId { get; set; }

    /// <summary>See the class comment — <c>business</c> today.</summary>
    public string? Category { get; set; }

    /// <summary>
    /// Defaults to false, so a new identity is unusable until it is enabled, even with credentials
    /// filled in.
    /// </summary>
    public bool IsEnabled { get; set; }

    public string FromAddress { get; set; } = string.Empty;
    public string FromDisplayName { get; set; } = "Alnotra Services";

    /// <summary>Null means "no reply-to override".</summary>
    public string? ReplyToAddress { get; set; }

    public string? Username { get; set; }

    /// <summary>Encrypted at rest. Null means "not yet configured"; presence of this AND
    /// <see cref="Username"/> AND <see cref="IsEnabled"/> is what <see cref="IsUsable"/>
    /// checks at send time.</summary>
    public string? PasswordEncrypted { get; set; }

    public DateTime? LastVerifiedAtUtc { get; set; }
    public string? LastVerifyError { get; set; }
    public Guid? UpdatedByPlatformStaffId { get; set; }
    public DateTime CreatedAt { get; set; }
    public DateTime? UpdatedAt { get; set; }
}
