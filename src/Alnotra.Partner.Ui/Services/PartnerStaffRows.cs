using Alnotra.Core.Common;

namespace Alnotra.Partner.Ui.Services;

/// <summary>Partner-admin view of a staff profile, with the count of the member's documents waiting.</summary>
public sealed record PartnerStaffRow(
    Guid ProfileId,
    Guid UserId,
    string Name,
    string Phone,
    string Role,
    string RoleName,
    StaffProfileStatus Status,
    string? StaffCode,
    string? Reason,
    DateTime? ActivatedAtUtc,
    int DocsWaiting);

/// <summary>One staff member's summary for the supervision view. How many interactions, visits,
/// demos, trials and wins each has, and how many follow-ups are overdue.</summary>
public sealed record StaffActivity(
    Guid UserId,
    string Name,
    int Interactions,
    int Visits,
    int Demos,
    int Trials,
    int Wins,
    int OverdueFollowUps);

/// <summary>A staff visit that has a location on it (location check-in, not geofencing, so the best case
/// is a plausible point with an accuracy figure, or an honest "cannot determine"). Shaped for the supervision view's
/// list and its map layer alike.</summary>
public sealed record CheckIn(
    Guid InteractionId,
    string Staff,
    string? Business,
    DateTime AtUtc,
    decimal Latitude,
    decimal Longitude,
    int? AccuracyMetres);

/// <summary>One Below partner's attention-worthy counts, for the national supervision view: which
/// partners are falling behind, and why.</summary>
public sealed record BelowSummary(
    Guid PartnerId,
    string Code,
    string Name,
    PartnerLevel Level,
    int Prospects,
    int Demos,
    int Trials,
    int WinsThisMonth,
    int RenewalsAtRisk);
