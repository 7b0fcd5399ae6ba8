namespace Alnotra.Payments.Entities;

/// <summary>
/// A tenant's credentials for one payment gateway.
/// </summary>
/// <remarks>
/// <para>
/// Two modes share this row:
/// <list type="bullet">
///   <item><b>Platform tenant</b> (<see cref="TenantId"/>) — a tenant using
///     ALNOTRA as their own payments platform; their storefronts use their own
///     gateway account so the money settles direct to them.</item>
///   <item><b>Consuming product</b> (<see cref="TenantId"/> null) — an addon
///     identified by <see cref="ProductId"/> whose money is collected by the
///     host's own account.</item>
/// </list>
/// </para>
/// <para>
/// Secrets are <b>never stored in the clear</b>: <see cref="ApiKeyEncrypted"/> /
/// <see cref="ApiSecretEncrypted"/> / <see cref="WebhookSecretEncrypted"/> hold
/// encrypted envelopes. Only <see cref="KeyHint"/> (the last few chars
/// of the public key) is ever echoed back, so a listing never
/// becomes a way to exfiltrate a key.
/// </para>
/// </remarks>
public class GatewayAccount
{
    public Guid Id { get; set; }

    /// <summary>
    /// The provider's own name, so a row is self-describing without a join.
    /// </summary>
    public string Provider { get; set; } = null!;

    /// <summary>
    /// Optional label a merchant tags this connection with, so two accounts
    /// under one provider can be told apart. Null for the plain provider name.
    /// </summary>
    public string? Label { get; set; }

    /// <summary>
    /// The addon this integration belongs to. Null for a
    /// <see cref="TenantId"/>-owned row. Plain column, no FK (cross-DB).
    /// </summary>
    public short? ProductId { get; set; }

    /// <summary>
    /// The tenant using ALNOTRA as its own payments platform. When set, the row
    /// is owned by that tenant. Null for a <see cref="ProductId"/> row.
    /// </summary>
    public Guid? TenantId { get; set; }

    /// <summary>
    /// Which key-pair mode of the provider this account uses.
    /// </summary>
    public string Mode { get; set; } = "Test";

    /// <summary>Tenant-visible name for this account (e.g. "Main store").</summary>
    public string? DisplayName { get; set; }

    /// <summary>Encrypted envelope of the gateway's public API key. Opaque base64.</summary>
    public string ApiKeyEncrypted { get; set; } = null!;

    /// <summary>Encrypted envelope of the gateway's secret API key. Opaque base64.</summary>
    public string ApiSecretEncrypted { get; set; } = null!;

    /// <summary>Encrypted envelope of the inbound-webhook verification key. Opaque base64.</summary>
    public string WebhookSecretEncrypted { get; set; } = null!;

    /// <summary>
    /// Last characters of the public key, for display only ("…a1b2").
    /// </summary>
    public string? KeyHint { get; set; }

    /// <summary>
    /// <c>true</c> while a tenant may bind this account to a storefront.
    /// </summary>
    public bool IsActive { get; set; } = true;

    /// <summary>
    /// <c>true</c> makes this the tenant's default outbound account.
    /// </summary>
    public bool IsDefault { get; set; }

    /// <summary>
    /// When the last explicit credential check ran, and whether the
    /// provider accepted the key pair.
    /// </summary>
    public DateTime? LastVerifiedAtUtc { get; set; }
    /// <summary>
    /// Null differs from false: false records that the provider rejected the key pair, while null
    /// means no outcome has been recorded.
    /// </summary>
    public bool? LastVerifiedOk { get; set; }
    /// <summary>
    /// Describes the same check as LastVerifiedAtUtc and LastVerifiedOk. Write all three together
    /// so the message never describes an older check than the flag.
    /// </summary>
    public string? LastVerifiedMessage { get; set; }

    /// <summary>
    /// Cached provider settings probe, as JSON.
    /// </summary>
    public string? SettingsJson { get; set; }

    /// <summary>
    /// The platform's percentage of every charge taken through this
    /// connection. <b>null</b> — the provider's own default; <b>0</b> — no split.
    /// </summary>
    public decimal? CommissionPercent { get; set; }

    /// <summary>
    /// Not nullable, so a row never assigned a value reads as default(DateTime) rather than null.
    /// </summary>
    public DateTime CreatedAtUtc { get; set; }
    public DateTime? UpdatedAtUtc { get; set; }

    /// <summary>Optimistic-concurrency token.</summary>
    public byte[] RowVersion { get; set; } = [];
}
