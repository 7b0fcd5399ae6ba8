namespace Alnotra.Payments.Entities;

/// <summary>A tenant's linked account at a payment provider, registered through a <see cref="GatewayAccount"/>.</summary>
public class LinkedAccount
{
    public Guid Id { get; set; }
    /// <summary>The tenant this linked account belongs to.</summary>
    public Guid TenantId { get; set; }

    /// <summary>The <see cref="GatewayAccount"/> the linked account is registered under.</summary>
    public Guid GatewayAccountId { get; set; }
    /// <summary>
    /// Stored on the row as well as reachable through GatewayAccount.
    /// </summary>
    public string Provider { get; set; } = null!;
    public string? ProviderAccountId { get; set; }
    public string? LegalName { get; set; }
    /// <summary>
    /// Plain string defaulting to "Pending", with no constant list to check it against, unlike
    /// mandate statuses.
    /// </summary>
    public string Status { get; set; } = "Pending";
    public string? StatusDetail { get; set; }
    public DateTime? LastCheckedAtUtc { get; set; }
    public DateTime CreatedAtUtc { get; set; }
    public DateTime? UpdatedAtUtc { get; set; }
    public GatewayAccount GatewayAccount { get; set; } = null!;
    /// <summary>Optimistic-concurrency token.</summary>
    public byte[] RowVersion { get; set; } = [];
}
