using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Plans;

/// <summary>
/// Source-of-truth definition of one tier feature.
/// </summary>
public sealed record FeatureDefinition(
   string Code,
   string Name,
   FeatureType Type,
   string? Unit = null,
   string? Category = null,
   string? Description = null,
   short? SortOrder = null,
   string? Module = null,
   bool? ResetsMonthly = null);

/// <summary>
/// Source-of-truth definition of one module. <c>DependsOn</c> lists the module codes this one
/// needs first; <c>Features</c> lists the feature codes it holds.
/// </summary>
public sealed record ModuleDefinition(
   string Code,
   string Name,
   string? Description = null,
   short? SortOrder = null,
   IReadOnlyList<string>? DependsOn = null,
   IReadOnlyList<string>? Features = null);
