using Alnotra.Core.Data.Billing;
using Alnotra.Core.Data.Entities;
using Alnotra.Core.Data.Plans;

namespace Alnotra.Console.Services;

/// <summary>What a recipient sees on the public invoice page.
/// Never the merchant's PAN, or the gateway decision details.</summary>
public sealed record PublicInvoiceView(
    PaymentLinkState State,
    string InvoiceNumber,
    string Organisation,
    decimal AmountDue,
    DateOnly? DueDate,
    string Workspace);

/// <summary>The fit check for a downgrade — pure function of the tenant's usage and the target plan's limits.</summary>
public sealed record DowngradeFit(
    IReadOnlyList<LimitExcess> Excess,
    DowngradeOverLimitAction Policy)
{
    /// <summary>
    /// Fits depends on Excess alone: an empty list means the downgrade fits, one or more entries
    /// means it does not, and Policy is never read here.
    /// </summary>
    public bool Fits => Excess.Count == 0;
}

/// <summary>One plan-change attempt, ready to confirm or commit.</summary>
public sealed record PlanChangePreview(
    SubscriptionQuote Quote,
    DowngradeFit Fit,
    PlanChangeRequest? Pending,
    string? Error);
