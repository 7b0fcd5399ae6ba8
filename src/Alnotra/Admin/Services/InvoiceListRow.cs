using Alnotra.Core.Common.Enums;

namespace Alnotra.Admin.Services;

/// <summary>One row of the invoice register — just the columns the page reads, no EF types.</summary>
public sealed record InvoiceListRow(
    Guid Id,
    string Number,
    DateOnly Date,
    DateOnly Due,
    InvoiceType Type,
    string Buyer,
    string? BuyerGstin,
    string Workspace,
    decimal Taxable,
    decimal Gst,
    decimal Total,
    decimal AmountDue,
    InvoiceStatus Status);
