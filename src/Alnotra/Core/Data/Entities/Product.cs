namespace Alnotra.Core.Data.Entities;

/// <summary>
/// A product on the platform and where it stands in its lifecycle.
/// </summary>
public class Product
{
    public string Code { get; set; } = null!;
    public string Name { get; set; } = null!;

    /// <summary>The product app's own address; handoff paths are joined to it.</summary>
    public string AppBaseUrl { get; set; } = null!;

    /// <summary>Only a Live product takes public sign-ups.</summary>
    public ProductStage LifecycleStage { get; set; } = ProductStage.Draft;

    /// <summary>The day a Sunset product closes, when one is set.</summary>
    public DateOnly? SunsetEndsOn { get; set; }
}
