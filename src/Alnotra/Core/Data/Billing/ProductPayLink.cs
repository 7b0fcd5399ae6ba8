namespace Alnotra.Core.Data.Billing;

/// <summary>
/// A long-lived, standing payment link issued to a tenant for one product.
/// </summary>
public class ProductPayLink
{
    public Guid Id { get; set; }

    /// <summary>
    /// Hash of the public token in the hosted pay URL; the raw token itself
    /// is not stored here.
    /// </summary>
    public string TokenHash { get; set; } = default!;

    public Guid TenantId { get; set; }
    /// <summary>
    /// Stored as short, so product IDs above 32767 cannot be represented.
    /// </summary>
    public short ProductId { get; set; }

    /// <summary>
    /// The API client (partner) issuing this link, or null when the tenant
    /// created it for itself.
    /// </summary>
    public Guid? ApiClientId { get; set; }

    /// <summary>
    /// The caller's stable reference for this link (an order ID, a booking
    /// number, ...).
    /// </summary>
    public string Reference { get; set; } = default!;

    public string Purpose { get; set; } = default!;

    /// <summary>
    /// The amount to charge, in <see cref="CurrencyCode"/>.
    /// </summary>
    public decimal Amount { get; set; }

    /// <summary>Free text an operator may prefill.</summary>
    public string? Description { get; set; }

    /// <summary>
    /// Optional payer details used to prefill the payer form.
    /// </summary>
    public string? CustomerName { get; set; }

    public string? CustomerPhone { get; set; }

    public string? CustomerEmail { get; set; }

    /// <summary>
    /// The arbitrary key/value pairs passed along with the link, stored as JSON.
    /// </summary>
    public string? MetadataJson { get; set; }

    /// <summary>
    /// Not nullable, so every link carries an expiry; an unset value is DateTime.MinValue, which
    /// compares as already past.
    /// </summary>
    public DateTime ExpiresAtUtc { get; set; }

    /// <summary>
    /// These timestamps carry Utc in their names, but the type does not enforce it, so assign UTC
    /// values.
    /// </summary>
    public DateTime? RevokedAtUtc { get; set; }

    public DateTime? PaidAtUtc { get; set; }

    public Guid? PaidPaymentId { get; set; }

    public int Attempts { get; set; } = 0;

    public Guid? LastEnginePaymentId { get; set; }

    /// <summary>
    /// The currency of <see cref="Amount"/>; defaults to INR.
    /// </summary>
    public string CurrencyCode { get; set; } = "INR";

    public int OpenCount { get; set; }

    public DateTime? LastOpenedAtUtc { get; set; }

    /// <summary>
    /// Has no default; left unset it stays DateTime.MinValue.
    /// </summary>
    public DateTime CreatedAtUtc { get; set; }
}
