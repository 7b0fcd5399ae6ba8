using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Partners;

/// <summary>One row in the partner directory.</summary>
public sealed record PartnerRow(
    Guid Id,
    string Code,
    string Name,
    PartnerType Type,
    PartnerTier Tier,
    PartnerStatus Status,
    string City,
    string Phone,
    int Customers,
    int OpenLeads,
    decimal Revenue,
    decimal CommissionYtd,
    DateTime CreatedAtUtc,
    string? TradeName = null,
    string? ReferralCode = null,
    string? Gstin = null,
    string? Pan = null,
    string? Email = null,
    string? StatusReason = null,
    DateTime? StatusChangedAtUtc = null,
    int People = 0,
    int OpenInvitations = 0,
    int ServicedOrganisations = 0);
