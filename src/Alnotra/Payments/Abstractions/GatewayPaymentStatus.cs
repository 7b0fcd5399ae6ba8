/*
 * Immutable record of a gateway payment status, built with init-only properties; every property
 * defaults to null, except Queried, which defaults to false unless it is set.
 */
namespace Alnotra.Payments.Abstractions;

public sealed record GatewayPaymentStatus
{
    public const string Unresolved = "Unresolved";
    public bool Queried { get; init; }
    public string? Outcome { get; init; }
    public string? ProviderPaymentId { get; init; }
    public decimal? Amount { get; init; }
    public string? CurrencyCode { get; init; }
    public string? Detail { get; init; }
    public decimal? FeeAmount { get; init; }
    public decimal? TaxOnFeeAmount { get; init; }
}
