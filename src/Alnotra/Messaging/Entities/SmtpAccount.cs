/*
 * Holds the connection settings and sender details for outbound email, with the password stored
 * encrypted; IsUsable decides whether the relay may be used by checking the enable flag and that a
 * host and sender address are present.
 */
namespace Alnotra.Messaging.Entities;

/// <summary>
/// The platform's single outbound SMTP relay for <c>Channel='Email'</c> rows.
/// </summary>
public class SmtpAccount
{
    /// <summary>
    /// Tests only for non-empty strings, so whitespace passes; Username and PasswordEncrypted play
    /// no part, so a relay without credentials still counts as usable.
    /// </summary>
    public bool IsUsable =>
        IsEnabled &&
        Host.Length > 0 &&
        FromAddress.Length > 0;

    public int SmtpAccountId { get; set; } = 1;
    public string Host { get; set; } = string.Empty;
    /// <summary>
    /// Defaults pair port 587 with UseSsl on.
    /// </summary>
    public int Port { get; set; } = 587;
    public bool UseSsl { get; set; } = true;
    public string? Username { get; set; }

    /// <summary>Encrypted at rest, like
    /// <see cref="ProviderAccount.ApiKeyEncrypted"/>.</summary>
    public string? PasswordEncrypted { get; set; }

    public string FromAddress { get; set; } = string.Empty;
    public string FromDisplayName { get; set; } = "Alnotra Services";

    public bool IsEnabled { get; set; }

    public DateTime? LastVerifiedAtUtc { get; set; }

    public string? LastVerifyError { get; set; }
    public Guid? UpdatedByPlatformStaffId { get; set; }
    public DateTime CreatedAt { get; set; }
    public DateTime? UpdatedAt { get; set; }
}
