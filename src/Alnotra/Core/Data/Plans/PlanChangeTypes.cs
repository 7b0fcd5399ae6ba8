using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Plans;

/// <summary>
/// How a target plan fits a tenant's current usage: the limits they
/// would exceed, and what the tenant's own policy does about it.
/// </summary>
public sealed record PlanFit(
    IReadOnlyList<LimitExcess> Excess,
    DowngradeOverLimitAction Policy)
{
    /// <summary>
    /// Fits looks only at Excess; Policy plays no part, so a tenant whose policy tolerates going
    /// over the limits still does not fit.
    /// </summary>
    public bool Fits => Excess.Count == 0;
}

/// <summary>
/// The outcome of previewing a plan change for a tenant: the quote, the
/// fit, any pending request, and the error when the preview is refused.
/// </summary>
public sealed record PlanPreview(
    SubscriptionQuote Quote,
    PlanFit Fit,
    PlanChangeRequest? Pending,
    string? Error);

/// <summary>
/// The outcome of a plan-change request, rendered one way for every surface.
/// </summary>
public sealed record PlanChangeOutcome(
    string Outcome,
    string Summary,
    DateOnly? EffectiveOn,
    Guid? RequestId = null,
    Guid? InvoiceId = null,
    decimal? AmountDue = null,
    SubscriptionQuote? Quote = null);
