/*
 * Immutable flat summary of one imported statement, with its period, accrual and clawback counts
 * and totals, issue time, and payment status.
 */
namespace Alnotra.Core.Data.Partners;

public sealed record ImportedStatementRow(
    string Number,
    string Source,
    DateOnly From,
    DateOnly To,
    int Accruals,
    int Clawbacks,
    decimal AccrualTotal,
    decimal ClawbackTotal,
    decimal Net,
    decimal Offset,
    DateTime IssuedAtUtc,
    bool Paid,
    DateOnly? PaidOn,
    string? Utr);
