using Alnotra.Core.Data.Entities;
using Alnotra.Core.Data.Practices;

namespace Alnotra.Admin.Services;

// Practice 360 — the operator's view of one practice: membership, delegated
// engagements, billing, unbilled charges and recent events, gathered in one shape.

public sealed record PracticeEngagementRow(
    Guid Id,
    Guid TenantId,
    string Workspace,
    string Product,
    string Status,
    string Level,
    DateTime CreatedAtUtc,
    DateTime? StartedAtUtc,
    DateTime? EndedAtUtc,
    string? EndReason,
    bool SetUpByPractice,
    string? Payer,
    int Assigned);

/// <summary>
/// One recent practice event; Data is a plain string, so readers must parse any structure
/// themselves.
/// </summary>
public sealed record PracticeEventRow(
    DateTime AtUtc,
    string Type,
    string Product,
    string Data);

/// <summary>
/// Profile is a single non-nullable value, so every Practice360 must carry one; the lists may be
/// empty.
/// </summary>
public sealed record Practice360(
    Practice Practice,
    IReadOnlyList<PracticeMemberView> Members,
    IReadOnlyList<PracticeEngagementRow> Engagements,
    IReadOnlyList<PracticeBillingView> Billing,
    PracticeBillingProfile Profile,
    IReadOnlyList<PracticeChargeView> Unbilled,
    IReadOnlyList<PracticeEventRow> Events);
