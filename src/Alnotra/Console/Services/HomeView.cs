using Alnotra.Core.Common.Enums;

namespace Alnotra.Console.Services;

/// <summary>One tile on the Home screen — everything a row needs, flattened.</summary>
public sealed record WorkspaceTile(
    Guid Id,
    string Name,
    string Slug,
    string ProductCode,
    string ProductName,
    string AppUrl,
    TenantStatus Status,
    ProvisioningState Provisioning,
    DateTime? TrialEndsAtUtc,
    int? TrialDaysLeft,
    DateTime CreatedAtUtc);

/// <summary>One row from the audit feed.</summary>
public sealed record ActivityRow(DateTime AtUtc, string Who, string Action, string EntityType);

/// <summary>Everything the Home screen needs for the current organisation.</summary>
public sealed record HomeView(
    string OrganisationName,
    string OrganisationCode,
    IReadOnlyList<WorkspaceTile> Workspaces,
    IReadOnlyList<ActivityRow> Activity,
    int People,
    int PendingInvitations);
