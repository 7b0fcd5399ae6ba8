using Microsoft.AspNetCore.Components;
using Alnotra.Partner.Ui.Components;
using Alnotra.Partner.Ui.Services;

namespace Alnotra.Partner.Ui.Pages;

/// <summary>The partner's working demos — the products it has running for clients to see,
/// spring-cleaned each night. It can also hand one over to the owner:
/// the same business, kept on, run by the owner from now on.</summary>
[Route("/demos")]
public partial class Demos : PartnerPage
{
    private List<DemoRow> rows = [];
    private bool making;
    private string? product, name;
    private string? ownerName, ownerIsd = "+91", ownerMobile;
    /// <summary>
    /// Id of the one row showing the handover form; null shows none.
    /// </summary>
    private Guid? handover;

    private static IReadOnlyList<(string Id, string Name)> ProductOptions => Prospects.ProductList;

    protected override async Task LoadAsync() => rows = await Api.DemosAsync();

    private async Task MakeAsync()
    {
        // The button stays disabled until a product is chosen, so product is set here; the card
        // closes only when the call succeeds, keeping entries for a retry.
        if (await ActAsync(() => Api.CreateDemoAsync(new NewDemo(PartnerDemoKind.Showroom, product!, name, null, null, null, null))
            , "Demo made.")) making = false;
    }

    private async Task HandoverAsync(Guid id)
    {
        if (await ActAsync(() => Api.HandoverAsync(id, ownerIsd, ownerMobile, ownerName)
            , "Code sent. The owner confirms it to take over the business."))
            handover = null;
    }
}
