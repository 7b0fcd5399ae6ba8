namespace Alnotra.Payments.Contracts;

/// <summary>
/// Record equality compares Metadata, TrustedReturnSchemes and Splits by reference, so two requests
/// with equal contents but separate collections are not equal.
/// </summary>
public sealed record CreatePaymentRequest
{
    /// <summary>
    /// Metadata key that names the target account by its label.
    /// </summary>
    public const string AccountLabelMetadataKey = "accountLabel";
    /// <summary>
    /// Maximum number of destinations one payment is split across.
    /// </summary>
    public const int MaxSplits = 5;

    /// <summary>
    /// Required, so an initializer that leaves out TenantId does not compile. The other members
    /// fall back to their defaults.
    /// </summary>
    public required Guid TenantId { get; init; }
    /// <summary>
    /// Left unset, Reference and Currency are empty strings, not null.
    /// </summary>
    public string Reference { get; init; } = "";
    // Default "Order" so every caller that never sets Purpose keeps the ordinary order payment.
    public string Purpose { get; init; } = "Order";
    /// <summary>
    /// Left unset, Amount is zero.
    /// </summary>
    public decimal Amount { get; init; }
    public string Currency { get; init; } = "";
    public string? Description { get; init; }
    public string? CustomerName { get; init; }
    public string? CustomerPhone { get; init; }
    public string? CustomerEmail { get; init; }
    public string? ReturnUrl { get; init; }
    /// <summary>
    /// Prefer the provider's in-page SDK sheet; opt-in.
    /// </summary>
    public bool PrefersInPageCheckout { get; init; }
    /// <summary>
    /// Prefer the provider's hosted (redirect) checkout; opt-in.
    /// </summary>
    public bool PrefersHostedCheckout { get; init; }
    /// <summary>
    /// Charge onto the platform's own gateway account even though the request
    /// targets a workspace; opt-in.
    /// </summary>
    public bool UsePlatformAccount { get; init; }
    public Guid? PaymentMethodId { get; init; }
    public Dictionary<string, string>? Metadata { get; init; }
    /// <summary>
    /// Names the destination account by its label.
    /// </summary>
    public string? AccountLabel { get; init; }
    /// <summary>
    /// Return URL schemes trusted for this payment.
    /// </summary>
    public IReadOnlyList<string>? TrustedReturnSchemes { get; init; }
    /// <summary>
    /// Optional destinations this payment is split across.
    /// </summary>
    public IReadOnlyList<PaymentSplit>? Splits { get; init; }
}
