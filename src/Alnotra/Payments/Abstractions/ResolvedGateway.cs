namespace Alnotra.Payments.Abstractions;

/// <summary>
/// A processing account as resolved for the payments Engine: which account,
/// whether the requesting tenant owns it (own mode, skipping the
/// Platform's subscription gate) or the Platform is processing on its
/// behalf (subscription-governed), plus its usable provider
/// credentials.
/// </summary>
public sealed record ResolvedGateway
{
    public Guid AccountId { get; init; }
    /// <summary>
    /// Nullable and set independently of IsTenantOwnGateway; nothing here keeps the two consistent.
    /// </summary>
    public Guid? OwnerTenantId { get; init; }
    public string Provider { get; init; } = null!;
    public GatewayCredentials Credentials { get; init; } = null!;
    public bool IsTenantOwnGateway { get; init; }
}
