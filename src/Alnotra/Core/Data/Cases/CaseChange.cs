/*
 * Immutable record of optional case settings, all null by default, plus an Unassign flag
 * defaulting to false.
 */
using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Cases;

public sealed record CaseChange(CaseStatus? Status = null, CasePriority? Priority = null,
    int? TeamId = null, Guid? AssigneeId = null, bool Unassign = false,
    int? CategoryId = null);
