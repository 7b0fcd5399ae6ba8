/*
 * Immutable records that carry partner data to callers: masked bank details, dashboard tile counts
 * and amounts, a home view pairing a partner with its tiles, and lead rows.
 */
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Partners;

/// <summary>Bank details with the account number masked.</summary>
public sealed record BankView(string HolderName, string MaskedAccount, string Ifsc,
                              DateTime? UpdatedAtUtc);

public sealed record PartnerTiles(
    int OpenLeads, int TrialsRunning, int ActiveCustomers,
    decimal CommissionThisMonth, decimal PendingPayout);

public sealed record PartnerHome(Partner Partner, PartnerTiles Tiles);

/// <summary>
/// Business, contact, phone and next follow-up may be null, while Token and CreatedAtUtc are always
/// present.
/// </summary>
public sealed record PartnerLead(Guid Id, string Token, string? Business, string? Contact,
                                 string? Phone, CaseStatus Status, DateTime? NextFollowUpUtc,
                                 DateTime CreatedAtUtc);
