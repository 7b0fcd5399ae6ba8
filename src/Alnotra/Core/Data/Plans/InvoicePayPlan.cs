using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Plans;

/// <summary>
/// An outstanding invoice resolved into a hosted-checkout plan: the invoice,
/// the tenant to pay it under, any pre-filled payer identity, the amount due
/// in a foreign currency, and whether to collect in that currency.
/// </summary>
public sealed record InvoicePayPlan(
    Invoice Invoice,
    Guid PaymentTenantId,
    string? PayerName,
    string? PayerPhone,
    string? PayerEmail,
    decimal? ForeignDue,
    bool CollectInCurrency);
