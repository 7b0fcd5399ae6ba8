/*
 * Immutable page of payment rows with totals and paging position.
 */
namespace Alnotra.Payments.Services;

public sealed record PaymentPage(
    IReadOnlyList<PaymentRow> Items, int Total, int Page, int PageSize, decimal SucceededAmount);
