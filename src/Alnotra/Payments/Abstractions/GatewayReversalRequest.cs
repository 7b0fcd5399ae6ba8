namespace Alnotra.Payments.Abstractions;

/// <summary>
/// The inputs to reversing one outbound transfer. The transfer id is the link back to the
/// original transfer at the gateway.
/// </summary>
public sealed record GatewayReversalRequest
{
    /// <summary>The transfer id returned when the transfer was initiated.</summary>
    public required string ProviderTransferId { get; init; }
    /// <summary>
    /// The amount to reverse, expressed in the currency named by CurrencyCode.
    /// </summary>
    public required decimal Amount { get; init; }
    public required string CurrencyCode { get; init; }
    public required GatewayCredentials Credentials { get; init; }
}
