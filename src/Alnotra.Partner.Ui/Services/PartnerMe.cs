/*
 * Immutable records that hold a partner user's identity and permissions, the counts and money
 * totals for a home view, and the state of each onboarding document.
 */
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Data.Entities;
using Alnotra.Ui;

namespace Alnotra.Partner.Ui.Services;

/// <summary>
/// VerifyUrl defaults to null, so callers can leave it out, and Level may also be null.
/// </summary>
public sealed record PartnerMe(
    Guid PartnerId,
    string Code,
    string Partner,
    PartnerLevel? Level,
    PartnerStatus Status,
    string Role,
    string RoleName,
    string Person,
    StaffProfileStatus StaffStatus,
    string StaffCode,
    bool CanSell,
    bool Onboarding,
    bool RunsTeam,
    bool CanAddPartners,
    string? VerifyUrl = null);

public sealed record PartnerHomeTiles(
    int OpenProspects,
    int DemosRunning,
    int TrialsRunning,
    int Customers,
    decimal CommissionThisMonth,
    decimal PendingPayout,
    int FollowUpsDue,
    int PartnersBelow);

/// <summary>
/// Status, Note, DocumentId and Number are nullable, so a row can exist before any of them is set.
/// </summary>
public sealed record OnboardingDoc(PartnerDocumentType Type, string Name, bool Mandatory,
                                   PartnerDocumentStatus? Status, string? Note, Guid? DocumentId, string? Number);
