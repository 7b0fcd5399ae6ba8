/*
 * Maps a product's lifecycle stage to access checks and to the text shown for it, including the
 * refusal message for a product that isn't public.
 */
namespace Alnotra.Core.Data.Tenancy;

using Alnotra.Core.Data.Entities;

/// <summary>Lifecycle ⇒ access: which stages are operational or public, and the text shown for each stage.</summary>
public static class ProductAccess
{
    /// <summary>
    /// Sunset and Retired still count as operational even though neither is public, while Draft and
    /// Beta never do.
    /// </summary>
    public static bool IsOperational(ProductStage stage) => stage is ProductStage.Live or ProductStage.Sunset or ProductStage.Retired;
    public static bool IsPublic(Product p) => p.LifecycleStage == ProductStage.Live;

    /// <summary>
    /// A stage without a case of its own falls back to its enum name.
    /// </summary>
    public static string StageText(ProductStage s) => s switch
    {
        ProductStage.Draft => "Draft", ProductStage.Beta => "Beta (invite-only)", ProductStage.Live => "Live",
        ProductStage.Sunset => "Sunset", ProductStage.Retired => "Retired", _ => s.ToString(),
    };

    /// <summary>
    /// The sunset date is added only when SunsetEndsOn has a value, and Live and Draft both get the
    /// not-available text.
    /// </summary>
    public static string Refusal(Product p) => p.LifecycleStage switch
    {
        ProductStage.Beta => $"{p.Name} is in an invite-only beta.",
        ProductStage.Sunset => $"{p.Name} is being discontinued{(p.SunsetEndsOn is { } d ? $" on {d:dd MMM yyyy}" : "")} and takes no new sign-ups.",
        ProductStage.Retired => $"{p.Name} has been discontinued.",
        _ => $"{p.Name} is not available yet.",
    };
}
