/*
 * Immutable bundle of feature, add-on and setting definitions, with module and metric lists
 * optional and null when omitted.
 */
using Alnotra.Core.Data.Metrics;

namespace Alnotra.Core.Data.Plans;

public sealed record CatalogueRegistration(
    IReadOnlyList<FeatureDefinition> Features,
    IReadOnlyList<AddOnDefinition> AddOns,
    IReadOnlyList<SettingDefinition> Settings,
    IReadOnlyList<ModuleDefinition>? Modules = null,
    IReadOnlyList<MetricDefinition>? Metrics = null);
