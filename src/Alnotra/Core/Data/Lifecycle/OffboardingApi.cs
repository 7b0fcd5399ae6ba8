using Alnotra.Core.Common.Enums;
using Alnotra.Core.Data.Approvals;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Lifecycle;

// One row of the offboarding queue. Flat and pre-joined so the screen never
// chases a second request per row — the agreed anti-pattern. This is a query
// shape, so it sits beside the ops contracts a screen renders from.
public sealed record OffboardingListRow(
    Guid Id,
    OffboardingScope Scope,
    OffboardingStage Stage,
    Guid OrganisationId,
    string OrganisationCode,
    string OrganisationName,
    Guid? TenantId,
    string? Workspace,
    string? Product,
    string ChurnReason,
    OffboardingVia Via,
    DateTime InitiatedAtUtc,
    DateTime? HoldUntilUtc,
    int Workspaces);

// One workspace in an organisation purge, with where it stands right now.
public sealed record OffboardingWorkspaceRow(
    Guid TenantId,
    string DisplayName,
    string Slug,
    string Product,
    TenantStatus Status,
    TenantStatus? StatusBefore,
    DateTime? PurgeRequestedAtUtc,
    DateTime? ProductPurgedAtUtc,
    string? ProductPurgeNote);

// Everything the approver reviews and the platform owner watches one case
// move through. Pre-joined; the screen never reaches for a second source.
public sealed record OffboardingDetail(
    Offboarding Record,
    string OrganisationCode,
    string OrganisationName,
    string ConfirmationText,
    IReadOnlyList<OffboardingWorkspaceRow> Workspaces,
    ExportRow? Export,
    ApprovalRow? Approval,
    PurgeReport? LastReport,
    string? InitiatedByName)
{
    /// <summary>
    /// A case counts as open only while its stage is Proposed, Approved, Held or Purging. Every
    /// other stage reads as closed, including any stage added to the enum later, so a new in-flight
    /// stage must be listed here or the screen will treat those cases as finished.
    /// </summary>
    public bool IsOpen => Record.Stage
        is OffboardingStage.Proposed or OffboardingStage.Approved
        or OffboardingStage.Held or OffboardingStage.Purging;
}
