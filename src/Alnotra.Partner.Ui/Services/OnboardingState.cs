using Alnotra.Core.Common.Enums;

namespace Alnotra.Partner.Ui.Services;

/// <summary>
/// CanSubmit and NextStep are stored as given, not worked out from the Done flags, so changing a
/// step's rule here leaves them untouched. PendingLevel defaults to null when omitted. Record
/// equality compares Documents by reference, so two states with equal document contents in
/// different lists are unequal.
/// </summary>
public sealed record OnboardingState(Guid PartnerId, string Code, string Name,
    PartnerLevel? Level, PartnerStatus Status, string? StatusReason, string? Covers, string? Sponsor,
    bool DetailsDone, IReadOnlyList<OnboardingDoc> Documents,
    bool BankDone, bool AgreementSigned, bool TrainingDone, bool CanSubmit, string NextStep,
    PartnerLevel? PendingLevel = null);

// typed firm-details payload LOCAL to this UI — mirrors the contract the
// composition root owns (RegisterFirmRequest); ops holds no onboarding model.
public sealed record OnboardingDetails(string? FirmName, string? TradeName, string? Pan, string? Gstin,
    string? ContactName, string? Email);   // mirrors RegisterFirmRequest — real, required contact fields

// ---- staff-side onboarding ----------------
// The approved SELLER link must be self-onboarded before it may sign a quote:
// the small, high-trust document set — identity (PAN/Aadhaar) and address
// only. No GSTIN/FSSAI (corporate, doesn't fit a person), no bank, no
// agreement, no training — deliberately the minimum the owner evidences.
// Gating lives in ops/yuj: CanSign is an ACTIVE staff profile; the submit here
// just moves a PROVISIONAL profile to UNDER_REVIEW for partner review.
public sealed record StaffOnboarding(Guid ProfileId, string? Partner, string Role,
    StaffProfileStatus Status, string? StaffCode, string? Reason,
    IReadOnlyList<OnboardingDoc> Documents,
    bool PanDone, bool AddressDone,          // local-only booleans (this UI's own type)
    bool CanSell, string NextStep);
