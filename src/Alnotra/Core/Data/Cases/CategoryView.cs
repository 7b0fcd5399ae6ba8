using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Cases;

/// <summary>One category row for the settings grid, with the parent, the policy and the team flattened to a name and their ids alongside.</summary>
public sealed record CategoryView(int Id, CaseType Type, string Name, string? Parent, CasePriority Priority, string? Policy, string? Team, short SortOrder, bool IsActive, int? ParentId = null, int? PolicyId = null, int? TeamId = null);
