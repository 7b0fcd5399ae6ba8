namespace Alnotra.Payments.Contracts;

/// <summary>
/// One slice of a <see cref="CreatePaymentRequest"/>'s split. Each split names a recipient tenant and the amount routed to that
/// tenant at settlement. Splits across all recipients in one request MUST sum to the request's total amount; multi-recipient
/// payments are how the customer chooses to split a payment across multiple recipient tenants' revenue accounts.
/// </summary>
public sealed record PaymentSplit
{
    /// <summary>The recipient tenant for this slice. MUST be a different tenant than the payment's owning tenant — self-transfers are not allowed.</summary>
    public Guid TenantId { get; init; }

    /// <summary>Minor units routed to this tenant's revenue account on settlement. Must be positive.</summary>
    public decimal Amount { get; init; }

    /// <summary>Optional per-split label that overrides the request-level <see cref="CreatePaymentRequest.Label"/> for routing only. When null, the split inherits the request-level label.</summary>
    public string? Label { get; init; }

    /// <summary>
    /// True if this split's tenant absorbs the provider fee (e.g. payout fee). The platform fee is always deducted from the
    /// originator side and is not credited to any split recipient.
    /// </summary>
    public bool BearsProviderFee { get; init; }
}
