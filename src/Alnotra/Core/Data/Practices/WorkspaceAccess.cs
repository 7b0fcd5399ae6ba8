using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Practices;

/// <summary>The reach that let the viewer see one piece of one client's work.</summary>
public sealed record WorkspaceAccessContext(
    string AccessVia,
    Guid? PracticeId = null,
    string? PracticeName = null,
    Guid? EngagementId = null,
    string? AccessLevel = null,
	string? PracticeRole = null);

/// <summary>What a workspace endpoint returns: the permissions the viewer holds there, and the reach behind them.</summary>
public sealed record WorkspaceAccess(
    IReadOnlyList<string> Permissions,
    WorkspaceAccessContext Access);

/// <summary>Where a workforce currently works — one engagement it is assigned to a practice for.</summary>
public sealed record PracticeReach(
    Guid EngagementId,
    Guid PracticeId,
    string PracticeName,
    string PracticeRole,
	EngagementLevel Level);
