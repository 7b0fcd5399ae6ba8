namespace Alnotra.Payments.Abstractions;

/// <summary>
/// One charge attempt handed to a gateway connector &#8212; the gateway-neutral shape of "take this much money
/// from a payer, to land in this tenant's receivable balance".
/// </summary>
public sealed record GatewayChargeRequest
{
    /// <summary>The tenant being charged -- carried so a connector can resolve that tenant's own gateway account.</summary>
    public Guid TenantId { get; init; }

    /// <summary>The payment attempt this charge corresponds to &#8212; opaque to every connector.</summary>
    public Guid PaymentId { get; init; }

    /// <summary>The unique reference the tenant put on its own charge record, echoed back on the gateway's record and webhook events.</summary>
    public string Reference { get; init; } = "";

    /// <summary>The charge's merchant-facing description; a gateway that takes none ignores it.</summary>
    public string? Description { get; init; }

    /// <summary>The business name shown on the payer's redirect/invoice where the gateway echoes one.</summary>
    public string? MerchantDisplayName { get; init; } = "Alnotra Services";

    /// <summary>The amount to charge, in the <see cref="CurrencyCode"/> currency.</summary>
    public decimal Amount { get; init; }

    /// <summary>The ISO-4217 currency <see cref="Amount"/> is denominated in.</summary>
    public string CurrencyCode { get; init; } = "";

    /// <summary>The decrypted gateway credentials/settings to charge this tenant's own gateway account.</summary>
    public GatewayCredentials Credentials { get; init; } = new();

    /// <summary>
    /// True when <see cref="Credentials"/> belongs to the <b>tenant's own</b> account at a third-party gateway,
    /// false when it is the super-tenant's own account.
    /// </summary>
    public bool IsTenantOwnGateway { get; init; }

    /// <summary>The payer's phone number, if the caller collected one &#8212; carried for connectors that use it.</summary>
    public string? CustomerPhone { get; init; }

    /// <summary>The payer's email address, if the caller collected one.</summary>
    public string? CustomerEmail { get; init; }

    /// <summary>The payer's display name, if the caller collected one.</summary>
    public string? CustomerName { get; init; }

    /// <summary>Where the gateway should send the payer back when a browser round-trip applies; ignored by non-redirect gateways.</summary>
    public string? ReturnUrl { get; init; }

    /// <summary>
    /// True when money should leave the payment attempt without a browser round-trip &#8212; saved-card,
    /// faster-checkout, or another connector-owned in-page charge.
    /// </summary>
    public bool PrefersInPageCheckout { get; init; }

    /// <summary>True when the caller wants a provider-hosted checkout page rather than merely any off-site URL.</summary>
    public bool PrefersHostedCheckout { get; init; }

    /// <summary>The tenant's direct-debit mandate identifier, when one applies &#8212; carried but unused by a connector that has no direct-debit product.</summary>
    public string? MandateReference { get; init; }

    /// <summary>Optional already-created payment token for a gateway's tokenized charge path.</summary>
    public string? PaymentToken { get; init; }
}
