/*
 * Shows one prospect and lets a seller act on it. LoadAsync finds the prospect in the partner's
 * full prospect list and fetches its timeline only when it is found. BuildRenderTree draws a
 * header, a claim notice, an action bar and one form card at a time, chosen by the shared panel
 * field: 1 demo, 2 trial, 3 lost, 4 assign, 0 none. Each submit handler sends one API call through
 * ActAsync and sets panel back to 0 when ActAsync returns true. Logging an interaction and
 * pressing retry both go through ReloadAsync, which refreshes the prospect and its history.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Alnotra.Core.Common.Enums;
using Alnotra.Ui.Components.Kit;
using Alnotra.Partner.Ui.Components;
using Alnotra.Partner.Ui.Services;

namespace Alnotra.Partner.Ui.Pages;

/// <summary>
/// One of your prospects: who they are, how long they have, what has happened so far, the actions you can
/// take, and the history.
/// </summary>
[Route("/prospects/{LeadId:guid}")]
public class ProspectDetail : PartnerPage
{
    /// <summary>
    /// Bound from the route; the guid constraint means a path whose last segment is not a guid
    /// never reaches this page.
    /// </summary>
    [Parameter] public Guid LeadId { get; set; }

    /// <summary>
    /// Null when the lead is not among the prospects returned for this partner; the body then shows
    /// only the empty state and none of the actions.
    /// </summary>
    ProspectRow? row;
    List<InteractionRow> timeline = new();
    /// <summary>
    /// Active staff for the assign picker, each labelled as name, a middle dot, then role name. It
    /// starts empty and is filled on the first opening of panel 4.
    /// </summary>
    IReadOnlyList<(Guid Id, string Name)> team = Array.Empty<(Guid, string)>();

    /// <summary>
    /// Selects the open card: 0 none, 1 demo, 2 trial, 3 mark lost, 4 assign. Each toolbar button
    /// toggles its own number, so pressing it twice closes the card again.
    /// </summary>
    int panel;
    /// <summary>
    /// Shared by the demo and trial cards, so a product picked in one is still selected after
    /// switching to the other. Successful submits do not reset it.
    /// </summary>
    string? product;
    string? plan;
    string? lostNote;
    /// <summary>
    /// Guid.Empty means no salesperson is chosen, and it keeps the Give button disabled.
    /// </summary>
    Guid assignTo;

    static IReadOnlyList<(string Key, string Name)> ProductOptions => Prospects.ProductList;

    protected override async Task LoadAsync()
    {
        // The single prospect is found by filtering the whole list. A lead missing from that list
        // leaves row null instead of failing the load.
        var all = await Api.ProspectsAsync();
        row = all.FirstOrDefault(p => p.LeadId == LeadId);
        // The timeline request is skipped when the prospect was not found, so the history count
        // shows 0.
        timeline = row == null ? new List<InteractionRow>() : await Api.TimelineAsync(LeadId, null);
    }

    async Task DemoAsync()
    {
        // The demo is tied to this lead and takes the business name as its name. The button is
        // disabled until a product is chosen, but product can still be null if the call is reached
        // some other way.
        if (await ActAsync(() => Api.CreateDemoAsync(new NewDemo(PartnerDemoKind.Prospect, product, row?.Business, LeadId, null, null, null)), "Demo made. Open it from Demos."))
        {
            panel = 0;
        }
    }

    async Task TrialAsync()
    {
        // plan is optional and may be null or whatever was typed, up to 40 characters.
        if (await ActAsync(() => Api.StartTrialAsync(LeadId, product, plan), "Trial started. The owner gets a message to sign in."))
        {
            panel = 0;
        }
    }

    async Task LostAsync()
    {
        // lostNote may be null because the Mark lost button does not require a reason.
        if (await ActAsync(() => Api.StageAsync(LeadId, CaseStatus.Lost, lostNote), "Marked lost."))
        {
            panel = 0;
        }
    }

    async Task OpenAssignAsync()
    {
        // Toggles first. If the card is now closed, or the team is already loaded, no request is
        // made.
        panel = panel == 4 ? 0 : 4;
        if (panel != 4 || team.Count > 0)
        {
            return;
        }
        // Only active staff are listed. If none are active, team stays empty and the request is
        // made again the next time the card opens. No success message is passed for this load.
        await ActAsync(async () =>
        {
            var staff = await Api.TeamAsync();
            team = staff.Where(s => s.Status == StaffProfileStatus.Active)
                .Select(s => (s.UserId, s.Name + " · " + s.RoleName)).ToList();
        }, null, false);
    }

    async Task AssignAsync()
    {
        if (await ActAsync(() => Api.AssignAsync(LeadId, assignTo), "Given."))
        {
            panel = 0;
        }
    }

    /// <summary>
    /// Nested render fragments start their own sequence numbers again at 0, so every builder
    /// variable keeps its own numbering.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<OxPage>(0);
        __builder.AddComponentParameter(1, "Title", row?.Business ?? "Prospect");
        // Shows the stage name, followed by " · contact" only when a contact is present. Before
        // the load finishes the subtitle is null.
        __builder.AddComponentParameter(2, "SubTitle", row == null ? null : $"{PartnerNames.Stage(row.Stage)}{(row.Contact == null ? "" : " · " + row.Contact)}");
        __builder.AddComponentParameter(3, "Back", "/prospects");
        __builder.AddComponentParameter(4, "BackText", "Prospects");
        __builder.AddComponentParameter(5, "Icon", "users");
        __builder.AddAttribute(6, "Actions", (RenderFragment)(actions =>
        {
            // The phone is copied to a local so both click handlers use the number captured at
            // render time. With no phone, neither the Call button nor the WhatsApp button appears.
            var phone = row?.Phone;
            if (phone is not null)
            {
                actions.OpenComponent<OxButton>(0);
                actions.AddComponentParameter(1, "Icon", "phone");
                actions.AddComponentParameter(2, "Text", "Call");
                actions.AddComponentParameter(3, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, () => Device.DialAsync(phone)));
                actions.CloseComponent();
                actions.OpenComponent<OxButton>(4);
                actions.AddComponentParameter(1, "Icon", "message");
                actions.AddComponentParameter(2, "Text", "WhatsApp");
                // WhatsApp is opened with an empty message text.
                actions.AddComponentParameter(3, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, () => Device.WhatsAppAsync(phone, "")));
                actions.CloseComponent();
            }
        }));
        __builder.AddAttribute(7, "ChildContent", (RenderFragment)(__builder2 =>
        {
            __builder2.OpenComponent<Notices>(0);
            __builder2.AddComponentParameter(1, "Problem", Problem);
            __builder2.AddComponentParameter(2, "Notice", Notice);
            __builder2.CloseComponent();
            // Busy wraps the whole body, so while loading, or after a load error, none of the
            // prospect content is drawn. Retry runs ReloadAsync.
            __builder2.OpenComponent<Busy>(1);
            __builder2.AddComponentParameter(2, "Loading", Loading);
            __builder2.AddComponentParameter(3, "Error", LoadError);
            __builder2.AddComponentParameter(4, "OnRetry", EventCallback.Factory.Create(this, ReloadAsync));
            __builder2.AddAttribute(5, "ChildContent", (RenderFragment)(body =>
            {
                // Covers both "not yours" and "no longer open to you", because the lookup cannot
                // tell these apart.
                if (row == null)
                {
                    body.OpenComponent<Alnotra.Ui.Components.EmptyState>(0);
                    body.AddComponentParameter(1, "Text", "This prospect is not yours, or no longer open to you.");
                    body.AddComponentParameter(2, "Icon", "lock");
                    body.CloseComponent();
                    return;
                }

                // Shown only when the claim has an expiry. The date is formatted as day, short
                // month and four-digit year.
                if (row.ClaimUntilUtc.HasValue)
                {
                    body.OpenElement(0, "p");
                    body.AddAttribute(1, "class", "small muted");
                    body.AddContent(2, "Yours until ");
                    body.AddContent(3, Ist(row.ClaimUntilUtc, "d MMM yyyy"));
                    body.AddContent(4, ". Log a visit or call to keep the claim.");
                    body.CloseElement();
                }

                // Actions, forms and interaction logging need selling rights and an open stage.
                // Won or lost prospects, and users without CanSell, see only the header and the
                // history. panel may still hold a value, but no card is drawn.
                if (Me.CanSell && row.Stage is not (CaseStatus.Won or CaseStatus.Lost))
                {
                    body.OpenElement(0, "div");
                    body.AddAttribute(1, "class", "pa-bar");
                    body.OpenComponent<OxButton>(2);
                    body.AddComponentParameter(3, "Text", "Present");
                    body.AddComponentParameter(4, "Icon", "tv");
                    body.AddComponentParameter(5, "Href", $"/decks?lead={LeadId}");
                    body.CloseComponent();
                    body.OpenComponent<OxButton>(6);
                    body.AddComponentParameter(7, "Text", "Demo");
                    body.AddComponentParameter(8, "Icon", "sparkle");
                    body.AddComponentParameter(9, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, () => panel = panel == 1 ? 0 : 1));
                    body.CloseComponent();
                    body.OpenComponent<OxButton>(10);
                    body.AddComponentParameter(11, "Text", "Start trial");
                    body.AddComponentParameter(12, "Icon", "arrow-right");
                    body.AddComponentParameter(13, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, () => panel = panel == 2 ? 0 : 2));
                    body.CloseComponent();
                    body.OpenComponent<OxButton>(14);
                    body.AddComponentParameter(15, "Text", "Mark lost");
                    body.AddComponentParameter(16, "Icon", "close");
                    body.AddComponentParameter(17, "Variant", ButtonVariant.Secondary);
                    body.AddComponentParameter(18, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, () => panel = panel == 3 ? 0 : 3));
                    body.CloseComponent();
                    // Only team leads can reassign. This button calls OpenAssignAsync instead of
                    // setting panel directly, so the team can be loaded on first use.
                    if (Me.RunsTeam)
                    {
                        body.OpenComponent<OxButton>(19);
                        body.AddComponentParameter(20, "Text", "Give to…");
                        body.AddComponentParameter(21, "Icon", "users");
                        body.AddComponentParameter(22, "Variant", ButtonVariant.Secondary);
                        body.AddComponentParameter(23, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, OpenAssignAsync));
                        body.CloseComponent();
                    }
                    body.CloseElement();

                    // The demo and trial cards share one card layout. Title, icon, subtitle and
                    // footer text switch on panel, and the plan field is added only for the trial.
                    if (panel is 1 or 2)
                    {
                        body.OpenComponent<OxCard>(24);
                        body.AddComponentParameter(25, "Title", panel == 1 ? "A demo business for them" : "Their own business, on a trial");
                        body.AddComponentParameter(26, "Icon", panel == 1 ? "sparkle" : "arrow-right");
                        body.AddComponentParameter(27, "SubTitle", panel == 1
                            ? "Filled with sample data; it closes by itself."
                            : "Credited to you. They sign in with their own mobile.");
                        body.AddAttribute(28, "ChildContent", (RenderFragment)(__builder3 =>
                        {
                            __builder3.OpenComponent<PSelect<string>>(0);
                            __builder3.AddComponentParameter(1, "Label", "Product");
                            __builder3.AddComponentParameter(2, "Empty", "Choose");
                            __builder3.AddComponentParameter(3, "Options", ProductOptions);
                            __builder3.AddComponentParameter(4, "Value", product);
                            __builder3.AddComponentParameter(5, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, __value => product = __value));
                            __builder3.CloseComponent();
                            if (panel == 2)
                            {
                                __builder3.OpenComponent<PText>(6);
                                __builder3.AddComponentParameter(7, "Label", "Plan code (optional)");
                                __builder3.AddComponentParameter(8, "MaxLength", 40);
                                __builder3.AddComponentParameter(9, "Value", plan);
                                __builder3.AddComponentParameter(10, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, __value => plan = __value));
                                __builder3.CloseComponent();
                            }
                        }));
                        body.AddAttribute(29, "Footer", (RenderFragment)(foot =>
                        {
                            foot.OpenComponent<OxButton>(0);
                            foot.AddComponentParameter(1, "Text", panel == 1 ? "Make the demo" : "Start the trial");
                            foot.AddComponentParameter(2, "Variant", ButtonVariant.Primary);
                            // Disabled until a product is chosen, and also while Working is set,
                            // to stop double submits.
                            foot.AddComponentParameter(3, "Disabled", product == null || Working);
                            // The cast gives both branches of the conditional the same delegate
                            // type, so the handler for the current panel is picked at render time.
                            foot.AddComponentParameter(4, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, panel == 1 ? (Func<Task>)DemoAsync : TrialAsync));
                            foot.CloseComponent();
                        }));
                        body.CloseComponent();
                    }

                    // The reason is optional and capped at 300 characters. The button is disabled
                    // only while Working is set.
                    if (panel == 3)
                    {
                        body.OpenComponent<OxCard>(30);
                        body.AddComponentParameter(31, "Title", "Mark as lost");
                        body.AddComponentParameter(32, "Icon", "close");
                        body.AddAttribute(33, "ChildContent", (RenderFragment)(__builder3 =>
                        {
                            __builder3.OpenComponent<PText>(0);
                            __builder3.AddComponentParameter(1, "Label", "Why");
                            __builder3.AddComponentParameter(2, "MaxLength", 300);
                            __builder3.AddComponentParameter(3, "Placeholder", "Went with another software");
                            __builder3.AddComponentParameter(4, "Value", lostNote);
                            __builder3.AddComponentParameter(5, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, __value => lostNote = __value));
                            __builder3.CloseComponent();
                        }));
                        body.AddAttribute(34, "Footer", (RenderFragment)(foot =>
                        {
                            foot.OpenComponent<OxButton>(0);
                            foot.AddComponentParameter(1, "Text", "Mark lost");
                            foot.AddComponentParameter(2, "Variant", ButtonVariant.Danger);
                            foot.AddComponentParameter(3, "Disabled", Working);
                            foot.AddComponentParameter(4, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, LostAsync));
                            foot.CloseComponent();
                        }));
                        body.CloseComponent();
                    }

                    if (panel == 4)
                    {
                        body.OpenComponent<OxCard>(35);
                        body.AddComponentParameter(36, "Title", "Give this prospect to");
                        body.AddComponentParameter(37, "Icon", "users");
                        body.AddAttribute(38, "ChildContent", (RenderFragment)(__builder3 =>
                        {
                            __builder3.OpenComponent<PSelect<Guid>>(0);
                            __builder3.AddComponentParameter(1, "Label", "Salesperson");
                            __builder3.AddComponentParameter(2, "Empty", "Choose");
                            // Options come from team, which is empty until OpenAssignAsync has
                            // loaded it. While empty, there is nothing to pick and Give stays
                            // disabled.
                            __builder3.AddComponentParameter(3, "Options", team);
                            __builder3.AddComponentParameter(4, "Value", assignTo);
                            __builder3.AddComponentParameter(5, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Guid>(this, __value => assignTo = __value));
                            __builder3.CloseComponent();
                        }));
                        body.AddAttribute(39, "Footer", (RenderFragment)(foot =>
                        {
                            foot.OpenComponent<OxButton>(0);
                            foot.AddComponentParameter(1, "Text", "Give");
                            foot.AddComponentParameter(2, "Variant", ButtonVariant.Primary);
                            foot.AddComponentParameter(3, "Disabled", assignTo == Guid.Empty || Working);
                            foot.AddComponentParameter(4, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, AssignAsync));
                            foot.CloseComponent();
                        }));
                        body.CloseComponent();
                    }

                    // After an interaction is saved, ReloadAsync reloads the prospect and the
                    // timeline. This refreshes the claim date and the history count.
                    body.OpenComponent<LogInteraction>(40);
                    body.AddComponentParameter(41, "LeadId", LeadId);
                    body.AddComponentParameter(42, "OnSaved", EventCallback.Factory.Create(this, ReloadAsync));
                    body.CloseComponent();
                }

                // History is drawn for any prospect that was found, whether or not the action
                // block above was shown. The count is the number of timeline rows loaded.
                body.OpenComponent<OxSection>(43);
                body.AddComponentParameter(44, "Title", "History");
                body.AddComponentParameter(45, "Icon", "clock");
                body.AddComponentParameter(46, "Count", timeline.Count);
                body.AddAttribute(47, "ChildContent", (RenderFragment)(__builder3 =>
                {
                    __builder3.OpenComponent<Timeline>(0);
                    __builder3.AddComponentParameter(1, "Rows", timeline);
                    __builder3.CloseComponent();
                }));
                body.CloseComponent();
            }));
            __builder2.CloseComponent();
        }));
        __builder.CloseComponent();
    }
}
