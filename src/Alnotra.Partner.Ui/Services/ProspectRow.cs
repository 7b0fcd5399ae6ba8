using Alnotra.Core.Common.Enums;

namespace Alnotra.Partner.Ui.Services;

// The prospecting inbox row — a view-model over a lead plus the interaction
// fields the list folds in.
public sealed record ProspectRow(
    Guid LeadId,
    string Token,
    string Business,
    string Contact,
    string? Phone,
    CaseStatus Stage,
    string Owner,
    DateTime? NextFollowUpUtc,
    DateTime? ClaimUntilUtc,
    DateTime? LastInteractionUtc);
