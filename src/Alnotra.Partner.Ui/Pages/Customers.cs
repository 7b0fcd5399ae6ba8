/*
 * Lists the partner's customers as rows linked to each organisation's page, with a chip pair that
 * switches between all customers and only those carrying alerts. LoadAsync replaces rows from the
 * API, and the render tree reads rows through Shown, so the filter is applied on each render and
 * the unfiltered list is kept. The only state is rows plus the onlyAlerts flag that the chip
 * clicks set.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Alnotra.Partner.Ui.Components;
using Alnotra.Partner.Ui.Services;
using Alnotra.Ui.Components;
using Alnotra.Ui.Components.Kit;

namespace Alnotra.Partner.Ui.Pages;

///<summary>The customer portfolio.</summary>
[Route("/customers")]
public class Customers : PartnerPage
{
    /// <summary>
    /// Unfiltered list from the last load; starts empty so counts and the list render before any
    /// data arrives.
    /// </summary>
    List<CustomerCard> rows = [];
    /// <summary>
    /// True when the "Needs attention" chip is active; read by Shown and by both chips' class
    /// expressions.
    /// </summary>
    private bool onlyAlerts;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<OxPage>(0);
        __builder.AddComponentParameter(1, "Title", "Customers");
        __builder.AddComponentParameter(2, "Icon", "store");
        // Counts rows, not Shown, so the subtitle keeps the full total while the alert filter is
        // on.
        __builder.AddComponentParameter(3, "SubTitle", $"{rows.Count} businesses");
        __builder.AddAttribute(4, "ChildContent", (RenderFragment)(page =>
        {
            page.OpenComponent<Busy>(5);
            page.AddComponentParameter(6, "Loading", Loading);
            page.AddComponentParameter(7, "Error", LoadError);
            page.AddComponentParameter(8, "OnRetry", EventCallback.Factory.Create(this, ReloadAsync));
            page.AddAttribute(9, "ChildContent", (RenderFragment)(body =>
            {
                body.OpenElement(10, "div");
                body.AddAttribute(11, "class", "pa-chips");

                body.OpenElement(12, "button");
                body.AddAttribute(13, "type", "button");
                // Exactly one chip gets "on": this one when onlyAlerts is false, the other when it
                // is true.
                body.AddAttribute(14, "class", "pa-chip " + (onlyAlerts ? "" : "on"));
                // The callback has this component as its receiver, so Blazor re-renders the page
                // after the flag flips and Shown is re-evaluated.
                body.AddAttribute(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { onlyAlerts = false; }));
                body.AddContent(16, "All");
                body.CloseElement();

                body.AddMarkupContent(17, " ");

                body.OpenElement(18, "button");
                body.AddAttribute(19, "type", "button");
                body.AddAttribute(20, "class", "pa-chip " + (onlyAlerts ? "on" : ""));
                body.AddAttribute(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { onlyAlerts = true; }));
                body.AddContent(22, "Needs attention (");
                // Also counted over all rows, so the badge does not drop to the filtered size; for
                // alert counts [0, 2, 1] it shows 2.
                body.AddContent(23, rows.Count(r => r.Alerts.Count > 0));
                body.AddContent(24, ")");
                body.CloseElement();

                body.CloseElement();

                // The chips are already closed above, so returning here still leaves the filter
                // visible beside the empty message.
                if (Shown.Count == 0)
                {
                    body.OpenComponent<EmptyState>(25);
                    body.AddComponentParameter(26, "Text", "No customers here yet.");
                    body.AddComponentParameter(27, "Icon", "store");
                    body.CloseComponent();
                    return;
                }

                body.OpenElement(28, "ul");
                body.AddAttribute(29, "class", "pa-list");
                foreach (var card in Shown)
                {
                    body.OpenElement(30, "li");
                    body.AddAttribute(31, "class", "pa-row");

                    body.OpenElement(32, "a");
                    body.AddAttribute(33, "class", "pa-row-main");
                    // Each row links to the customer's own page keyed by its organisation id.
                    body.AddAttribute(34, "href", $"/customers/{card.OrganisationId}");

                    body.OpenElement(35, "strong");
                    body.AddContent(36, card.Name);
                    body.CloseElement();

                    body.AddMarkupContent(37, " ");

                    body.OpenElement(38, "span");
                    body.AddAttribute(39, "class", "small muted");
                    body.AddContent(40, card.Product);
                    // A null plan adds nothing; a plan "Pro" adds " · Pro".
                    body.AddContent(41, card.Plan is null ? "" : " · " + card.Plan);
                    body.AddMarkupContent(42, " · ");
                    body.AddContent(43, card.Status);
                    body.AddContent(44, card.RenewsOn is null ? "" : " · renews " + Day(card.RenewsOn));
                    body.CloseElement();

                    // Only a positive overdue amount produces the late badge; zero or negative
                    // shows nothing.
                    if (card.Overdue > 0)
                    {
                        body.OpenElement(45, "span");
                        body.AddAttribute(46, "class", "small pa-late");
                        body.AddContent(47, Rupees(card.Overdue));
                        body.AddContent(48, " overdue");
                        body.CloseElement();
                    }

                    foreach (var alert in card.Alerts)
                    {
                        body.OpenElement(49, "span");
                        body.AddAttribute(50, "class", "pa-tag pa-tag-late");
                        body.AddContent(51, alert);
                        body.CloseElement();
                    }

                    // Closes the anchor, so the overdue badge and alert tags sit inside the link
                    // while the health badge below sits outside it.
                    body.CloseElement();

                    if (card.HealthBand is not null)
                    {
                        body.OpenElement(52, "span");
                        // The band is lower-cased into a CSS modifier, so "High" becomes
                        // "pa-health-high".
                        body.AddAttribute(53, "class", "pa-health pa-health-" + card.HealthBand.ToLowerInvariant());
                        body.AddAttribute(54, "title", "Health");
                        body.AddContent(55, card.Health);
                        body.CloseElement();
                    }

                    body.CloseElement();
                }
                body.CloseElement();
            }));
            page.CloseComponent();
        }));
        __builder.CloseComponent();
    }

    /// <summary>
    /// Builds a new filtered list on each read, and the render reads it twice; with the filter off
    /// it returns rows itself.
    /// </summary>
    private List<CustomerCard> Shown => onlyAlerts ? rows.Where(r => r.Alerts.Count > 0).ToList() : rows;

    /// <summary>
    /// Replaces the whole list from the API.
    /// </summary>
    protected override async Task LoadAsync()
    {
        rows = await Api.CustomersAsync();
    }
}
