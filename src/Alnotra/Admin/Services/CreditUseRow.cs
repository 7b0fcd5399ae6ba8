using Alnotra.Core.Data.Entities;

namespace Alnotra.Admin.Services;

/// <summary>One draw-down on a grant: which invoice it went against, how much, when - and the date it was clawed back, if it was.</summary>
public sealed record CreditUseRow(
    Guid CreditId, string? InvoiceNumber, Guid InvoiceId, decimal Amount, DateTime CreatedAtUtc, DateTime? ReversedAtUtc);
