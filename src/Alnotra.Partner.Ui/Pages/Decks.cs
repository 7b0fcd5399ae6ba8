/*
 * Shows the sales decks held on this device and lets the user open one to present, attributing the
 * showing to a lead or organisation passed in the query string. LoadAsync first shows the locally
 * stored decks, then starts SyncAsync in the background, which refreshes the list from DeckVault
 * while streaming progress text into the page. The Working flag stops a second sync from starting,
 * whether from load or the Update button, and also disables that button. A vault refusal is shown
 * as a warning, and it suppresses the empty-state message.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Alnotra.Partner.Ui.Components;
using Alnotra.Partner.Ui.Services;
using Alnotra.Ui.Components;
using Alnotra.Ui.Components.Kit;

namespace Alnotra.Partner.Ui.Pages;

///<summary>The decks library.</summary>
[Route("/decks")]
public class Decks : PartnerPage
{
    /// <summary>
    /// Current deck list, first from local storage and then replaced by each successful sync.
    /// </summary>
    IReadOnlyList<VaultDeck> decks = [];
    /// <summary>
    /// Latest progress message from a running sync; null hides the spinner line.
    /// </summary>
    string? progress;

    /// <summary>Optional lead the presentation is attributed to.</summary>
    [SupplyParameterFromQuery(Name = "lead")]
    public Guid? Lead { get; set; }

    /// <summary>Optional organisation the presentation is attributed to.</summary>
    [SupplyParameterFromQuery(Name = "org")]
    public Guid? Org { get; set; }

    /// <summary>
    /// The vault service provides local decks, sync, and the Refusal text read during rendering.
    /// </summary>
    [Inject]
    DeckVault Vault { get; set; } = null!;

    protected override async Task LoadAsync()
    {
        // Shows what is already on the device before any network work.
        decks = await Vault.LocalAsync(null);
        // Starts the sync without awaiting it, so loading completes with the local list while the
        // sync keeps running.
        _ = InvokeAsync(SyncAsync);
    }

    private async Task SyncAsync()
    {
        // Skips the call if a sync is already running.
        if (Working) return;
        Working = true;
        Problem = null;
        try
        {
            // Progress posts to the context captured here, and InvokeAsync then re-renders, so
            // each message appears while the sync is still running. The local name shadows the
            // field, hence this.progress.
            var progress = new Progress<string>(p =>
            {
                this.progress = p;
                _ = InvokeAsync(StateHasChanged);
            });
            // The default token means this sync cannot be cancelled from the page.
            decks = await Vault.SyncAsync(progress, default);
        }
        catch (Ops.Contracts.OpsApiException ex) { Problem = ex.Message; }
        finally
        {
            // The try block's local is out of scope here, so this clears the field and hides the
            // progress line. Exceptions other than OpsApiException still pass through this reset
            // and then propagate.
            progress = null;
            Working = false;
            StateHasChanged();
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<OxPage>(0);
        __builder.AddComponentParameter(1, "Title", "Sales decks");
        __builder.AddComponentParameter(2, "Icon", "tv");
        __builder.AddComponentParameter(3, "SubTitle", "Protected on this device");
        __builder.AddAttribute(4, "Actions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<OxButton>(5);
            actions.AddComponentParameter(6, "Text", "Update");
            actions.AddComponentParameter(7, "Icon", "refresh");
            // Disabled while a sync runs, matching the guard in SyncAsync.
            actions.AddComponentParameter(8, "Disabled", Working);
            actions.AddComponentParameter(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SyncAsync));
            actions.CloseComponent();
        }));
        __builder.AddAttribute(10, "ChildContent", (RenderFragment)(page =>
        {
            page.OpenComponent<Notices>(11);
            page.AddComponentParameter(12, "Problem", Problem);
            page.AddComponentParameter(13, "Notice", Notice);
            page.CloseComponent();

            if (Vault.Refusal is not null)
            {
                page.OpenComponent<OxMessage>(14);
                page.AddComponentParameter(15, "Severity", Severity.Warning);
                page.AddComponentParameter(16, "Title", "Decks are not available");
                page.AddComponentParameter(17, "Text", Vault.Refusal);
                page.CloseComponent();
            }

            if (progress is not null)
            {
                page.OpenElement(18, "p");
                page.AddAttribute(19, "class", "small muted");
                page.OpenComponent<OxSpinner>(20);
                page.AddComponentParameter(21, "Size", ControlSize.Small);
                page.CloseComponent();
                page.AddContent(22, " ");
                page.AddContent(23, progress);
                page.CloseElement();
            }

            page.OpenComponent<Busy>(24);
            page.AddComponentParameter(25, "Loading", Loading);
            page.AddComponentParameter(26, "Error", LoadError);
            page.AddComponentParameter(27, "OnRetry", EventCallback.Factory.Create(this, ReloadAsync));
            page.AddAttribute(28, "ChildContent", (RenderFragment)(body =>
            {
                // With a refusal and no decks, the warning stands alone instead of also claiming
                // there are no decks; the empty list and footnote still render.
                if (decks.Count == 0 && Vault.Refusal is null)
                {
                    body.OpenComponent<EmptyState>(29);
                    body.AddComponentParameter(30, "Text", "No decks for your role yet.");
                    body.AddComponentParameter(31, "Icon", "tv");
                    body.CloseComponent();
                    return;
                }

                body.OpenElement(32, "ul");
                body.AddAttribute(33, "class", "pa-list");
                foreach (var deck in decks)
                {
                    body.OpenElement(34, "li");
                    body.AddAttribute(35, "class", "pa-row");

                    body.OpenElement(36, "div");
                    body.AddAttribute(37, "class", "pa-row-main");

                    body.OpenElement(38, "strong");
                    body.AddContent(39, deck.Deck.Title);
                    body.CloseElement();

                    body.AddMarkupContent(40, " ");

                    body.OpenElement(41, "span");
                    body.AddAttribute(42, "class", "small muted");
                    body.AddContent(43, deck.Deck.Product);
                    body.AddMarkupContent(44, " · ");
                    body.AddContent(45, deck.Deck.Language);
                    body.AddMarkupContent(46, " · ");
                    body.AddContent(47, deck.Deck.Pages);
                    body.AddContent(48, " pages");
                    // The lease date is only shown when set, formatted as day and short month.
                    body.AddContent(49, deck.LeaseUntilUtc is null ? "" : " · on this device until " + Ist(deck.LeaseUntilUtc, "d MMM"));
                    body.CloseElement();

                    if (deck.Problem is not null)
                    {
                        body.OpenElement(50, "span");
                        body.AddAttribute(51, "class", "small pa-late");
                        body.AddContent(52, deck.Problem);
                        body.CloseElement();
                    }

                    body.CloseElement();

                    body.AddMarkupContent(53, " ");

                    body.OpenComponent<OxButton>(54);
                    body.AddComponentParameter(55, "Text", "Present");
                    body.AddComponentParameter(56, "Icon", "tv");
                    body.AddComponentParameter(57, "Variant", ButtonVariant.Primary);
                    body.AddComponentParameter(58, "Size", ButtonSize.Small);
                    // Decks not yet downloaded still get a link, but the button is disabled.
                    body.AddComponentParameter(59, "Disabled", !deck.Downloaded);
                    body.AddComponentParameter(60, "Href", PresentHref(deck.Deck.VersionId));
                    body.CloseComponent();

                    body.CloseElement();
                }
                body.CloseElement();

                body.AddMarkupContent(61, " ");
                // Raw markup inserted as-is rather than escaped text.
                body.AddMarkupContent(62, "<p class=\"small muted\">Screenshots and screen recording are blocked while the app is open, and every slide carries your name and staff code.\n"
                    + "Each showing is recorded for your firm and Alnotra.</p>");
            }));
            page.CloseComponent();
        }));
        __builder.CloseComponent();
    }

    /// <summary>
    /// Builds the presentation link for a deck version and carries the attribution over.
    /// </summary>
    private string PresentHref(int versionId)
    {
        // Lead takes precedence over Org, and at most one is passed; with neither, version 7 gives
        // "/present/7".
        var query = Lead is { } l ? $"?lead={l}" : Org is { } o ? $"?org={o}" : "";
        return $"/present/{versionId}{query}";
    }
}
