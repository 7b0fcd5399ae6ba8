/*
 * Lists prospects for the pipeline stage the user picks and lets sellers add new ones. LoadAsync
 * asks Api for the current stage and fills rows, which the page renders. FilterAsync changes stage
 * and reloads. AddAsync sends the form through ActAsync and, when that reports success, opens the
 * new prospect's page.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Alnotra.Core.Common.Enums;
using Alnotra.Partner.Ui.Components;
using Alnotra.Partner.Ui.Services;
using Alnotra.Ui.Components.Kit;

namespace Alnotra.Partner.Ui.Pages;

[Route("/prospects")]
public partial class Prospects : PartnerPage
{
    [SupplyParameterFromQuery(Name = "add")]
    public int? Add { get; set; }

    private List<ProspectRow> rows = [];
    /// <summary>
    /// Null is the "Open" view, which hides Won and Lost.
    /// </summary>
    private CaseStatus? stage;
    private bool adding;
    private ProspectForm form = new();

    // ordered so the page reads by pipeline stage
    private static readonly (CaseStatus? Status, string Label)[] Stages =
    [
        (null, "Open"), (CaseStatus.New, "New"), (CaseStatus.Contacted, "Contacted"),
        (CaseStatus.DemoScheduled, "Demo"), (CaseStatus.InTrial, "In trial"),
        (CaseStatus.Won, "Won"), (CaseStatus.Lost, "Lost"),
    ];

    // what the business is, and the products it might take
    internal static readonly (string Code, string Label)[] BusinessTypesList =
    [
        ("hotel", "Hotel / resort / homestay"), ("restaurant", "Restaurant / café / cloud kitchen"),
        ("retail", "Shop / retail / wholesale"), ("school", "School / college / coaching"), ("other", "Other"),
    ];
    private static IReadOnlyList<(string Code, string Label)> BusinessTypes => BusinessTypesList;

    internal static readonly (string Code, string Label)[] ProductList =
    [
        ("HS", "HotelSimplify"), ("DM", "DesiMenus"), ("KG", "KashGenie"), ("CS", "CampusSimplify"),
    ];
    private static IReadOnlyList<(string Code, string Label)> Products => ProductList;

    protected override void OnInitialized()
    {
        // arriving with ?add=1 opens the add card straight away
        adding = Add == 1 && Session.Me?.CanSell == true;
    }

    protected override async Task LoadAsync()
    {
        var all = await Api.ProspectsAsync(stage);
        // With no stage, won and lost prospects are dropped here. With a stage such as Won, the
        // list is kept exactly as Api returns it.
        rows = stage == null ? all.Where(p => p.Stage is not (CaseStatus.Won or CaseStatus.Lost)).ToList() : all;
    }

    /// <summary>
    /// Stage is set before reloading so the load uses the new filter.
    /// </summary>
    private async Task FilterAsync(CaseStatus? s) { stage = s; await ReloadAsync(); }

    private async Task AddAsync()
    {
        // The closure sets id, and the page only navigates when ActAsync returns true.
        var id = Guid.Empty;
        if (await ActAsync(async () =>
        {
            id = await Api.AddProspectAsync(new ProspectInput(
                form.Business, form.Type, form.Products, form.Contact, form.Isd, form.Mobile, null, form.Notes));
        }, "Prospect added."))
            // open the one just added, that's the next thing they'd do
            Nav.NavigateTo($"/prospects/{id}");
    }

    private sealed class ProspectForm
    {
        public string? Business { get; set; }
        public string? Type { get; set; }
        public string? Products { get; set; }
        public string? Contact { get; set; }
        /// <summary>
        /// The code starts as "+91", so the field opens already filled in.
        /// </summary>
        public string Isd { get; set; } = "+91";
        public string? Mobile { get; set; }
        public string? Notes { get; set; }
    }
}
