/*
 * Records one outbound autopay message, tied to an organisation and optionally to an invoice,
 * payment method and tenant.
 */
namespace Alnotra.Core.Data.Entities;

/// <summary>One outbound autopay message.</summary>
public class AutopayNotice
{
    public Guid Id { get; set; }
    public string Kind { get; set; } = null!;
    public Guid? InvoiceId { get; set; }
    public Guid? PaymentMethodId { get; set; }
    public Guid? TenantId { get; set; }
    public Guid OrganisationId { get; set; }
    public decimal? Amount { get; set; }
    public DateOnly? EffectiveOn { get; set; }
    public bool ProviderRequired { get; set; }
    /// <summary>
    /// Kept separate from ProviderRequired, so a row can show a provider was required without
    /// showing it was notified.
    /// </summary>
    public bool ProviderNotified { get; set; }
    public string? Detail { get; set; }
    public DateTime SentAtUtc { get; set; }
}
