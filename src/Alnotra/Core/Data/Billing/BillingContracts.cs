using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Billing;

/// <summary>A line to be auto-invoiced — the invoice generator builds these.</summary>
public sealed record DraftLine(
    string Description, decimal Quantity, decimal UnitPrice, decimal Discount = 0,
    string? SacCode = null, DateOnly? PeriodFrom = null, DateOnly? PeriodTo = null,
    InvoiceLineSource? SourceType = null, string? SourceId = null,
    decimal? ForeignUnitPrice = null, decimal? ForeignDiscount = null);

/// <summary>
/// The lines of one invoice to be drafted for an organisation. The tenant, subscription, notes and
/// invoice date may be left out.
/// </summary>
public sealed record DraftRequest(
    Guid OrganisationId, Guid? TenantId, Guid? SubscriptionId, InvoiceType Type,
    IReadOnlyList<DraftLine> Lines, string? Notes = null, DateOnly? InvoiceDate = null);

/// <summary>A billable line as it appears on an invoice.</summary>
public sealed record BillingLine(
    string Text, decimal Quantity, decimal UnitPrice, decimal Amount,
    InvoiceLineSource Source, string SourceId, DateOnly? From = null, DateOnly? To = null);
