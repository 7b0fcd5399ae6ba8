using Alnotra.Core.Common.Enums;

namespace Alnotra.Admin.Services;

/// <summary>One rung of the credit ladder on the invoice detail — a credit note with just the fields the page reads.</summary>
public sealed record CreditNoteListRow(
    Guid Id,
    string Number,
    DateOnly Date,
    CreditNoteReason Reason,
    string? Text,
    decimal Total,
    CreditNoteSettlement Settlement);
