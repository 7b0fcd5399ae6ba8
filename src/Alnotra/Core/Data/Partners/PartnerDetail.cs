/*
 * Defines immutable records for a partner's detail view: commission lines, payout rows, and a
 * PartnerDetail that bundles the partner entity with its customers, commissions, payouts and
 * open-lead count.
 */
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Data.Entities;
using CommissionKind = Alnotra.Core.Data.Entities.CommissionKind;

namespace Alnotra.Core.Data.Partners;

/// <summary>
/// Kind and Note are optional trailing parameters, so callers that omit them get a plain Commission
/// with no note.
/// </summary>
public sealed record CommissionLine(
    long Id,
    string Invoice,
    string  Customer,
    decimal Base,
    decimal Rate,
    decimal Amount,
    CommissionStatus Status,
    DateTime AccruedAtUtc,
    CommissionKind Kind = CommissionKind.Commission,
    string? Note = null);

/// <summary>
/// Gross, Tds, Gst and Net are stored as given and nothing here derives Net; PaidOn and Utr may be
/// null.
/// </summary>
public sealed record PayoutRow(
    Guid Id,
    Guid PartnerId,
    string Partner,
    string Pan,
    DateOnly From,
    DateOnly To,
    decimal Gross,
    decimal Tds,
    decimal Gst,
    decimal Net,
    PayoutStatus Status,
    DateOnly? PaidOn,
    string? Utr);

public sealed record PartnerDetail(
    Alnotra.Core.Data.Entities.Partner              Partner,
    string                  City,
    string                  Plan,
    string                  Territory,
    string                  Experience,
    IReadOnlyList<PartnerCustomer>  Customers,
    IReadOnlyList<CommissionLine> Commissions,
    IReadOnlyList<PayoutRow>      Payouts,
    int                     OpenLeads);
