namespace Alnotra.Core.Data.Plans;

/// <summary>
/// Registers code-declared catalogue definitions (features, add-ons, settings,
/// modules, metrics).
/// </summary>
public sealed class CatalogueRegistry
{
    /// <summary>Hard ceiling on catalogue items registered by one pass.</summary>
    public const int MaxItems = 500;
}
