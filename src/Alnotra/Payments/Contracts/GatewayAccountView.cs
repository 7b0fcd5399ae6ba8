using Alnotra.Payments.Abstractions;

namespace Alnotra.Payments.Contracts;

/// <summary>
/// Optional trailing parameters default to null, so positional callers may stop after WebhookPath.
/// </summary>
public sealed record GatewayAccountView(
    Guid Id,
    Guid? TenantId,
    string Provider,
    string Mode,
    string? DisplayName,
    string? KeyHint,
    bool HasApiSecret,
    bool HasWebhookSecret,
    bool CanVerifyWebhooks,
    bool IsActive,
    bool IsDefault,
    DateTime? LastVerifiedAtUtc,
    bool? LastVerifiedOk,
    string? LastVerifiedMessage,
    string? WebhookPath,
    short? ProductId = null,
    GatewayAccountSettings? Settings = null,
    string? Label = null,
    decimal? CommissionPercent = null)
{
    /// <summary>
    /// The effective operational configuration for this account — the persisted
    /// per-account <see cref="Settings"/>, or the built-in default when none is stored.
    /// </summary>
    public GatewayAccountSettings EffectiveSettings => Settings ?? GatewayAccountSettings.Default;

    /// <summary>
    /// TenantId decides first: any account with a tenant is "Workspace" whatever its ProductId.
    /// Only a tenant-less account is sorted by ProductId into "Product" or "Alnotra".
    /// </summary>
    public string Level => TenantId is null ? (ProductId is null ? "Alnotra" : "Product") : "Workspace";
}
