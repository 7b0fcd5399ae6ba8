/*
 * Immutable record for one partner's commission statement over a date range, holding identity, tax
 * fields, lines, money totals and payouts.
 */
namespace Alnotra.Core.Data.Partners;

/// <summary>
/// Generated record equality compares Lines and Payouts by list reference, not by their contents.
/// </summary>
public sealed record CommissionStatement(
    string Number,
    Guid PartnerId,
    string PartnerName,
    string? PartnerCode,
    string? Pan,
    string? Gstin,
    DateOnly From,
    DateOnly To,
    IReadOnlyList<StatementLine> Lines,
    decimal Commission,
    decimal Bounties,
    decimal Clawbacks,
    decimal Net,
    decimal UnpaidAtEnd,
    IReadOnlyList<StatementPayout> Payouts);
