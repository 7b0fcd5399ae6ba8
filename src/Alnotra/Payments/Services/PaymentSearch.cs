namespace Alnotra.Payments.Services;

// Filters + paging. All properties are named with defaults, so adding
// fields here does not break existing object-initializer call sites.
public sealed record PaymentSearch
{
    public short? ProductId { get; init; }
    public Guid? TenantId { get; init; }
    public string? Status { get; init; }
    public string? Provider { get; init; }
    public Guid? GatewayAccountId { get; init; }
    public DateTime? FromUtc { get; init; }
    public DateTime? ToUtc { get; init; }
    public string? Text { get; init; }
    /// <summary>
    /// A with-expression copies Page and PageSize, so changing a filter that way keeps the current
    /// page instead of resetting it.
    /// </summary>
    public int Page { get; init; } = 1;
    public int PageSize { get; init; } = 50;
}
