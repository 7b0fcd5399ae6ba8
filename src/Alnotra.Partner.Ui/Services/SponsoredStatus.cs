using Alnotra.Core.Common.Enums;

namespace Alnotra.Partner.Ui.Services;

/// <summary>
/// Public gate view of a sponsored partner: who they are, at what level, and their current status.
/// Reason/NextStep are blank unless the partner is Rejected.
/// </summary>
public sealed record SponsoredStatus(
    Guid PartnerId, string Name,
    PartnerLevel? Level, PartnerStatus Status,
    string? Reason, string? NextStep);
