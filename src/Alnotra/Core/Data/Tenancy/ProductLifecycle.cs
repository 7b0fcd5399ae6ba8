using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Tenancy;

/// <summary>What retiring a product would touch: its rows and the total credit they add up to.</summary>
public sealed record RetirementPreview(
    short ProductId,
    string Product,
    IReadOnlyList<RetirementRow> Rows)
{
    /// <summary>
    /// An empty row list gives a total of zero.
    /// </summary>
    public decimal TotalCredit => Rows.Sum(r => r.Credit);
}

/// <summary>The outcome of retiring a product, whether it went through or waits on a second pair of eyes.</summary>
public sealed record RetirementResult(
    bool Done,
    string Message,
    int Moved = 0,
    int Cancelled = 0,
    decimal Credited = 0m,
    Guid? ApprovalId = null);

/// <summary>
/// Moves a product along its lifecycle. Draft → Beta → Live, and from Live
/// either back to Beta (roll back) or Sunset.
///
/// No state machine framework, on purpose: four states, a handful of
/// transitions. A switch is what's needed, and it's obvious what comes next.
/// </summary>
public sealed class ProductLifecycleService
{
    public const string ProductUpdatedEvent = "product.updated";
    public const string ProductSunsetEvent = "product.sunset";

    /// <summary>
    /// Any pair not listed is refused, including staying in the same stage. Sunset may only return
    /// to Live, and Draft may skip straight to Live.
    /// </summary>
    public static bool CanMove(ProductStage from, ProductStage to) => (from, to) switch
    {
        (ProductStage.Draft, ProductStage.Beta or ProductStage.Live) => true,
        (ProductStage.Beta, ProductStage.Draft or ProductStage.Live or ProductStage.Sunset) => true,
        (ProductStage.Live, ProductStage.Beta or ProductStage.Sunset) => true,
        (ProductStage.Sunset, ProductStage.Live) => true,     // take it back off the brink
        _ => false,
    };
}
