/*
 * Describes a bundle by id, with its settings, its plan items as BundleItemRow entries and a
 * subscriber count.
 */
namespace Alnotra.Core.Data.Plans;

public sealed record BundleRow(
    int Id,
    string Code,
    string Name,
    string? Description,
    decimal DiscountPercent,
    bool IsActive,
    bool IsPublic,
    IReadOnlyList<BundleItemRow> Items,
    int Subscribers);
