/*
 * Immutable add-on definition linked to a feature string; omitted arguments default to null,
 * QuantityPerUnit 1, Monthly billing and RequiresApproval false.
 */
using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Plans;

public sealed record AddOnDefinition(
    string Code,
    string Name,
    string Feature,
    int QuantityPerUnit = 1,
    BillingCycle BillingCycle = BillingCycle.Monthly,
    string? Description = null,
    string? Category = null,
    string? PerUnitLabel = null,
    int? MaxQuantity = null,
    bool RequiresApproval = false,
    short? SortOrder = null);
