using Alnotra.Core.Data.Practices;

namespace Alnotra.Console.Services;

/// <summary>
/// A subscribing practice's workspace — the full, live detail behind the engagement
/// confirmation path and the record-a-decision form.
/// </summary>
/// <param name="CanDecide">
/// True when the signed-in operative may record a decision on the product. It gates the
/// record-a-decision form only — the engagement state, the confirmation levels and the
/// payer index show either way.
/// </param>
/// <param name="Trail">This workspace's engagement trail.</param>
public sealed record AccountantsWorkspace(
    Guid TenantId,
    string Workspace,
    string Product,
    bool CanDecide,
    IReadOnlyList<WorkspaceEngagement> Engagements,
    IReadOnlyList<EngagementLevelView> Levels,
    WorkspacePayerView Payer,
    IReadOnlyList<EngagementAuditLine> Trail);
