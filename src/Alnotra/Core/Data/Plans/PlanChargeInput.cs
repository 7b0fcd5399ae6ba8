using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Plans;

/// <summary>
/// One charge row of a whole-model catalog write (onboarding, version draft).
/// </summary>
public sealed record PlanChargeInput(
    string Name,
    string? Description,
    decimal Amount,
    PlanChargeKind Kind,
    bool PerUnit,
    string? WaivedOnCycles,
    short SortOrder,
    bool IsActive);
