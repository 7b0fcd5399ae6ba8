/*
 * Holds one engagement together with its organisation, workspace status, assignments, payer,
 * access rows and event rows.
 */
using Alnotra.Core.Data.Practices;

namespace Alnotra.Admin.Services;

public sealed record Engagement360(
    EngagementView Engagement,
    string Organisation,
    Guid OrganisationId,
    string WorkspaceStatus,
    IReadOnlyList<AssignmentView> Assignments,
    WorkspacePayerView Payer,
    IReadOnlyList<EngagementAccessRow> Access,
    IReadOnlyList<PracticeEventRow> Events);
