/*
 * Describes one plan within a bundle, with the plan's version, active flag and product details.
 */
namespace Alnotra.Core.Data.Plans;

public sealed record BundleItemRow(
    int PlanId,
    short ProductId,
    string ProductCode,
    string ProductName,
    string PlanCode,
    string PlanName,
    int Version,
    bool PlanActive);
