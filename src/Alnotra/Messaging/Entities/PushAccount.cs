namespace Alnotra.Messaging.Entities;

/// <summary>
/// A Firebase service account for <c>Channel='Push'</c> rows.
/// </summary>
public class PushAccount
{
    /// <summary>
    /// Whitespace-only values count as missing. ClientEmail plays no part, so it can be blank on a
    /// usable account.
    /// </summary>
    public bool IsUsable =>
        IsEnabled &&
        !string.IsNullOrWhiteSpace(ProjectId) &&
        !string.IsNullOrWhiteSpace(ServiceAccountJsonEncrypted);

    public Guid? TenantId { get; set; }
    public short? ProductId { get; set; }
    public int PushAccountId { get; set; } = 1;

    /// <summary>Firebase project id, from the service account's own <c>project_id</c>
    /// field.</summary>
    public string ProjectId { get; set; } = string.Empty;

    /// <summary>The Firebase service account's JSON key file, encrypted at rest like
    /// <see cref="ProviderAccount.ApiKeyEncrypted"/> and
    /// <see cref="SmtpAccount.PasswordEncrypted"/>.
    /// </summary>
    public string? ServiceAccountJsonEncrypted { get; set; }

    /// <summary>The service account's own signing identity (<c>client_email</c> from the
    /// same JSON file). Lets an admin screen show WHICH account is configured without
    /// exposing the key.
    /// </summary>
    public string? ClientEmail { get; set; }

    /// <summary>
    /// Defaults to false, so a stored key does nothing until the account is enabled.
    /// </summary>
    public bool IsEnabled { get; set; }

    public DateTime? LastVerifiedAtUtc { get; set; }

    public string? LastVerifyError { get; set; }
    public Guid? UpdatedByPlatformStaffId { get; set; }
    public DateTime CreatedAt { get; set; }
    public DateTime? UpdatedAt { get; set; }
}
