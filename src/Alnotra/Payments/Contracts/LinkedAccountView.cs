namespace Alnotra.Payments.Contracts;

/// <summary>
/// Read model for one Provisioning Provider linked account enrollment. The runtime registers and refreshes these rows; the
/// orchestrator enqueues transfer work based on <see cref="Status"/>.
/// </summary>
public sealed record LinkedAccountView(
        Guid Id,
        Guid TenantId,
        Guid GatewayAccountId,
        string Provider,
        string ProviderAccountId,
        string Status,
        string? LegalName,
        string? StatusDetail,
        DateTime? LastCheckedAtUtc,
        DateTime CreatedAtUtc);

/// <summary>
/// Caller-supplied request to register a linked account enrollment for a tenant.
/// </summary>
public sealed record RegisterLinkedAccountRequest
{
    /// <summary>
    /// The tenant the enrollment is registered for; if omitted, it is Guid.Empty.
    /// </summary>
    public Guid TenantId { get; init; }

    public Guid GatewayAccountId { get; init; }

    /// <summary>
    /// Defaults to an empty string, so an initializer that omits it still yields a non-null value,
    /// unlike the optional LegalName.
    /// </summary>
    public string ProviderAccountId { get; init; } = "";

    public string? LegalName { get; init; }
}
