using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Cases;

/// <summary>Filters for the case list. <see cref="CaseView"/> carries the four lens semantics.</summary>
public sealed record CaseQuery(
    CaseView View = CaseView.All,
    /// <summary>The viewing principal - required for the My/Mine lenses.</summary>
    Guid? Me = null,
    CaseType? Type = null,
    string? Search = null,
    /// <summary>Super-admin's tenant lens.</summary>
    Guid? TenantId = null,
    /// <summary>The tier whose queue is being viewed (Tier 3 default).</summary>
    CaseLevel? Level = CaseLevel.Tier3,
    int Take = 200);

/// <summary>SLA progress derived (not stored) - 0..1 used, breached flag, and a display label.</summary>
public sealed record SlaState(
    DateTime? DueUtc,
    double Used,
    bool Breached,
    string Label)
{
    /// <summary>Traffic-light tone: green / amber / red.</summary>
    public string Tone => Breached || Used >= 1 ? "red" : Used >= 0.5 ? "amber" : "green";
}

/// <summary>Flattened row for the queue list and the detail banner.</summary>
public sealed record CaseRow(
    Guid Id, string Token, CaseType Type, string Subject, CaseStatus Status, CasePriority Priority,
    string? Category, string Tenant, string? Raiser, string? Team, string? Assignee,
    DateTime CreatedAtUtc, SlaState Sla);

/// <summary>One entry of a case's message thread.</summary>
public sealed record CaseMessageView(
    long Id, CaseAuthorType AuthorType, string Author, string Body, bool IsInternal,
    Alnotra.Core.Common.Enums.CaseChannel? Channel, DateTime CreatedAtUtc);
