namespace Alnotra.Payments.Abstractions;

/// <summary>
/// All members except the two contact fields are required, so an object initializer that omits any
/// of them fails to compile.
/// </summary>
public sealed record GatewayRecurringDebitRequest
{
    /// <summary>The tenant the payment (and therefore the mandate) belongs to.</summary>
    public required Guid TenantId { get; init; }

    /// <summary>The already-created retry payment's id.</summary>
    public required Guid PaymentId { get; init; }

    /// <summary>The merchant's own unique reference for this recurring request.</summary>
    public required string Reference { get; init; }

    public required string Description { get; init; }

    public required decimal Amount { get; init; }

    public required string CurrencyCode { get; init; }

    public required GatewayCredentials Credentials { get; init; }

    /// <summary>The provider's stable handle for the original mandate capture.</summary>
    public required string MandateReference { get; init; }

    /// <summary>The original debit's <c>PaymentToken</c>.</summary>
    public required string PaymentToken { get; init; }

    /// <summary>
    /// Both contact fields are optional and may be left null.
    /// </summary>
    public string? CustomerEmail { get; init; }
    public string? CustomerPhone { get; init; }

    public required string AuthenticationReturnUrl { get; init; }
}
