/*
 * Holds a bundle's code, name, description, discount percent, flags and chosen plan ids.
 */
namespace Alnotra.Core.Data.Plans;

public sealed record BundleInput(
    string Code,
    string Name,
    string? Description,
    decimal DiscountPercent,
    bool IsActive,
    bool IsPublic,
    IReadOnlyList<int> PlanIds);
