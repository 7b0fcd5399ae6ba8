namespace Alnotra.Core.Data.Lifecycle;

/// <summary>One row of an order summary.</summary>
public sealed record CheckoutLine(
    string Text,
    decimal Amount,
    decimal? ForeignAmount = null,
    string? Note = null);
