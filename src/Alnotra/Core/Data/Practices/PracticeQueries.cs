/*
 * Immutable records that carry plan offers, invoices and charges as read-only data, compared by
 * value and with no behavior.
 */
namespace Alnotra.Core.Data.Practices;

/// <summary>
/// Prices and Features are exposed as read-only lists, so callers cannot change them through this
/// record.
/// </summary>
public sealed record PracticePlanOffer(int PlanId, string Code, string Name, string Tagline, int Tier, bool Current,
    IReadOnlyList<PracticePlanPrice> Prices,
    IReadOnlyList<PracticeFeatureView> Features);

public sealed record PracticeInvoiceView(Guid Id, string Number, string Status, DateOnly InvoiceDate, DateOnly DueDate,
    decimal Total, decimal Due);

/// <summary>
/// TenantId, both period bounds and InvoiceId are nullable, so a charge can exist without any of
/// them.
/// </summary>
public sealed record PracticeChargeView(long Id, string Kind, Guid? TenantId, string Description, decimal Quantity, decimal UnitPrice, decimal Amount,
    DateOnly? PeriodFrom, DateOnly? PeriodTo, DateTime CreatedAtUtc, Guid? InvoiceId);
