/*
 * Request and result records for a gateway pre-debit against a provider mandate.
 */
namespace Alnotra.Payments.Abstractions;

public sealed record GatewayPreDebitRequest
{
    /// <summary>
    /// default! only silences nullable warnings, so these stay null unless an initializer sets
    /// them.
    /// </summary>
    public string ProviderMandateId { get; init; } = default!;
    public string PaymentToken { get; init; } = default!;
    public decimal Amount { get; init; }
    public DateOnly DebitDate { get; init; }
    public string? Reference { get; init; }
    public GatewayCredentials Credentials { get; init; } = default!;
}

public sealed record GatewayPreDebitResult(bool Sent, string? Detail);
