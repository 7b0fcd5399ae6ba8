/*
 * Runs a full-screen slide presentation of one deck version, then a wrap-up page that records the
 * session and can make a summary link for the customer. LoadAsync opens the deck from the vault,
 * builds the watermark text, fetches prices and the lead's phone, shows the first slide and starts
 * a casting check. ShowAsync is the single path for moving between slides, whether from a key, a
 * swipe or a button, and it books the time spent on the slide being left. EndAsync closes the
 * session and sends the per-slide timings to the outbox. DisposeAsync calls EndAsync when the page
 * is left without ending, provided at least one slide time has been booked.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Alnotra.Ops.Ui.Services;
using Alnotra.Partner.Ui.Components;
using Alnotra.Partner.Ui.Services;
using Alnotra.Ui.Components;
using Alnotra.Ui.Components.Kit;

namespace Alnotra.Partner.Ui.Pages;

[Route("/present/{VersionId:int}")]
public class Present : PartnerPage, IAsyncDisposable
{
    [Parameter] public int VersionId { get; set; }
    [SupplyParameterFromQuery(Name = "lead")] public Guid? Lead { get; set; }
    [SupplyParameterFromQuery(Name = "org")] public Guid? Org { get; set; }

    [Inject] private IAppPlatform Platform { get; set; } = default!;
    [Inject] private FieldOutbox Outbox { get; set; } = default!;
    [Inject] private DeckVault Vault { get; set; } = default!;

    /// <summary>
    /// Set once by LoadAsync. A deck and a slide are both needed for the presenting view to render.
    /// </summary>
    private DeviceDeck? deck;
    private IReadOnlyList<DeckKeyPage> pages = [];
    private SlideImage? slide;
    private int index;
    private string? problem;
    /// <summary>
    /// Watermark text built in LoadAsync. It is repeated over the slide so any photo of the screen
    /// shows who presented it and on which day.
    /// </summary>
    private string mark = "";

    private List<PriceLine> prices = [];
    /// <summary>
    /// Seconds on screen per slide, keyed by page number, so returning to a slide adds to its
    /// earlier total.
    /// </summary>
    private readonly Dictionary<short, int> seconds = [];
    /// <summary>
    /// The same id goes into the presentation record and the summary-link request, which ties the
    /// two together.
    /// </summary>
    private readonly Guid sessionId = Guid.NewGuid();
    private readonly DateTime startedAtUtc = DateTime.UtcNow;
    /// <summary>
    /// Reset each time a slide finishes loading. Count measures from here.
    /// </summary>
    private DateTime slideSince = DateTime.UtcNow;

    private string? customer;
    private string? link;
    private string? phone;
    private bool showTalk;
    private bool ended;
    private bool casting;
    private bool recordedOffline;
    private ElementReference frame;
    private double touchX;
    private System.Threading.Timer? watch;

    /// <summary>
    /// Shows one of four views, checked in order: an error page when problem is set, the wrap-up
    /// page once ended, the live slide when both deck and slide are loaded, and otherwise a loading
    /// spinner.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (problem is not null)
        {
            builder.OpenComponent<OxPage>(0);
            builder.AddComponentParameter(1, "Title", "Cannot present");
            builder.AddComponentParameter(2, "Back", "/decks");
            builder.AddComponentParameter(3, "BackText", "Decks");
            builder.AddComponentParameter(4, "Icon", "tv");
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<OxMessage>(6);
                content.AddComponentParameter(7, "Severity", Severity.Error);
                content.AddComponentParameter(8, "Text", problem);
                content.CloseComponent();
            }));
            builder.CloseComponent();
            return;
        }

        if (ended)
        {
            builder.OpenComponent<OxPage>(9);
            builder.AddComponentParameter(10, "Title", "Presentation over");
            builder.AddComponentParameter(11, "SubTitle", deck?.Title);
            builder.AddComponentParameter(12, "Back", "/decks");
            builder.AddComponentParameter(13, "BackText", "Decks");
            builder.AddComponentParameter(14, "Icon", "tv");
            builder.AddAttribute(15, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<Notices>(16);
                content.AddComponentParameter(17, "Problem", Problem);
                content.AddComponentParameter(18, "Notice", Notice);
                content.CloseComponent();

                content.OpenElement(20, "p");
                // Counts only slides that were booked with more than zero seconds.
                content.AddContent(21, seconds.Count(s => s.Value > 0));
                content.AddContent(22, " slides shown in ");
                content.AddContent(23, Minutes());
                content.AddContent(24, ". ");
                content.AddContent(25, recordedOffline ? "Recorded on the phone; it goes to Alnotra when there is a signal." : "Recorded.");
                content.CloseElement();

                content.OpenComponent<OxCard>(27);
                content.AddComponentParameter(28, "Title", "Send the customer a summary");
                content.AddComponentParameter(29, "Icon", "share");
                content.AddComponentParameter(30, "SubTitle", "A link to the summary pages, open for a few days. Nothing else of the deck leaves the phone.");
                content.AddAttribute(31, "ChildContent", (RenderFragment)(card =>
                {
                    card.OpenComponent<PText>(32);
                    card.AddComponentParameter(33, "Label", "Customer's name (shown on the page)");
                    card.AddComponentParameter(34, "MaxLength", 120);
                    card.AddComponentParameter(35, "Value", customer);
                    card.AddComponentParameter(36, "ValueChanged", EventCallback.Factory.Create<string>(this, value => customer = value));
                    card.CloseComponent();

                    if (link is not null)
                    {
                        card.OpenElement(37, "p");
                        card.AddAttribute(38, "class", "mono small");
                        card.AddContent(39, link);
                        card.CloseElement();

                        card.OpenElement(41, "div");
                        card.AddAttribute(42, "class", "pa-bar");
                        card.OpenComponent<OxButton>(43);
                        card.AddComponentParameter(44, "Text", "Copy");
                        card.AddComponentParameter(45, "Icon", "copy");
                        card.AddComponentParameter(46, "Size", ButtonSize.Small);
                        card.AddComponentParameter(47, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Platform.CopyAsync(link)));
                        card.CloseComponent();
                        if (phone is not null)
                        {
                            card.OpenComponent<OxButton>(48);
                            card.AddComponentParameter(49, "Text", "WhatsApp it");
                            card.AddComponentParameter(50, "Icon", "message");
                            card.AddComponentParameter(51, "Size", ButtonSize.Small);
                            card.AddComponentParameter(52, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Device.WhatsAppAsync(phone, link)));
                            card.CloseComponent();
                        }
                        card.CloseElement();
                    }
                }));
                content.AddAttribute(53, "Footer", (RenderFragment)(footer =>
                {
                    footer.OpenComponent<OxButton>(54);
                    footer.AddComponentParameter(55, "Text", "Make the link");
                    footer.AddComponentParameter(56, "Variant", ButtonVariant.Primary);
                    // Stays off while an action is running, once a link exists, and when the
                    // record only went to the phone's outbox, because the link request needs the
                    // session to have reached the server.
                    footer.AddComponentParameter(57, "Disabled", Working || link is not null || recordedOffline);
                    footer.AddComponentParameter(58, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, LinkAsync));
                    footer.CloseComponent();
                }));
                content.CloseComponent();

                content.OpenElement(60, "div");
                content.AddAttribute(61, "class", "pa-bar");
                // The back buttons follow the query string: a lead gives a prospect button, an org
                // gives a customer button, and both can appear together.
                if (Lead is { } leadId)
                {
                    content.OpenComponent<OxButton>(62);
                    content.AddComponentParameter(63, "Text", "Back to the prospect");
                    content.AddComponentParameter(64, "Href", $"/prospects/{leadId}");
                    content.CloseComponent();
                }
                if (Org is { } orgId)
                {
                    content.OpenComponent<OxButton>(65);
                    content.AddComponentParameter(66, "Text", "Back to the customer");
                    content.AddComponentParameter(67, "Href", $"/customers/{orgId}");
                    content.CloseComponent();
                }
                content.CloseElement();
            }));
            builder.CloseComponent();
            return;
        }

        if (deck is not null && slide is not null)
        {
            builder.OpenElement(68, "div");
            builder.AddAttribute(69, "class", "pa-present");
            // Lets the div take keyboard focus so KeyAsync receives arrow, space and Escape
            // presses. OnAfterRenderAsync puts the focus back here after every render.
            builder.AddAttribute(70, "tabindex", "0");
            builder.AddAttribute(71, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, KeyAsync));
            builder.AddAttribute(72, "ontouchstart", EventCallback.Factory.Create<TouchEventArgs>(this, TouchStart));
            builder.AddAttribute(73, "ontouchend", EventCallback.Factory.Create<TouchEventArgs>(this, TouchEndAsync));
            // Blocks the context menu, which would otherwise offer to save or copy the slide
            // image.
            builder.AddEventPreventDefaultAttribute(74, "oncontextmenu", true);
            builder.AddElementReferenceCapture(75, element => frame = element);

            builder.OpenElement(76, "img");
            builder.AddAttribute(77, "class", "pa-slide");
            builder.AddAttribute(78, "src", slide.DataUrl);
            builder.AddAttribute(79, "alt", $"Slide {slide.PageNo}");
            builder.AddAttribute(80, "draggable", "false");
            builder.CloseElement();

            builder.OpenElement(82, "div");
            builder.AddAttribute(83, "class", "pa-watermark");
            builder.AddAttribute(84, "aria-hidden", "true");
            // Twenty-four copies of the mark are rendered, leaving the stylesheet to spread them
            // over the slide.
            for (var n = 0; n < 24; n++)
            {
                builder.OpenElement(85, "span");
                builder.AddContent(86, mark);
                builder.CloseElement();
            }
            builder.CloseElement();

            // The cover is drawn on top of the slide while casting is flagged. The timer in
            // LoadAsync sets that flag only for decks that do not allow casting.
            if (casting)
                builder.AddMarkupContent(87, "<div class=\"pa-cover\"><p>This deck cannot be shown on another screen. Stop casting to go on.</p></div>");

            // The prices panel needs both a price slide and a non-empty list. A failed price fetch
            // leaves the list empty, so the panel simply does not appear.
            if (slide.IsPriceSlide && prices.Count > 0)
            {
                builder.OpenElement(88, "div");
                builder.AddAttribute(89, "class", "pa-prices");
                builder.AddMarkupContent(90, "<strong>Today's prices</strong>");
                foreach (var line in prices)
                {
                    builder.OpenElement(91, "div");
                    builder.OpenElement(92, "span");
                    builder.AddContent(93, line.Plan);
                    builder.CloseElement();
                    builder.AddContent(94, " ");
                    builder.OpenElement(95, "span");
                    builder.AddContent(96, Rupees(line.Amount));
                    builder.AddContent(97, " / ");
                    builder.AddContent(98, line.Cycle);
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.AddMarkupContent(99, "<small>Plus GST. Alnotra MelvoFen Services invoices and collects payment.</small>");
                builder.CloseElement();
            }

            if (showTalk && slide.TalkTrack is not null)
            {
                builder.OpenElement(100, "div");
                builder.AddAttribute(101, "class", "pa-talk");
                builder.AddContent(102, slide.TalkTrack);
                builder.CloseElement();
            }

            builder.OpenElement(103, "div");
            builder.AddAttribute(104, "class", "pa-controls");

            builder.OpenElement(105, "button");
            builder.AddAttribute(106, "type", "button");
            builder.AddAttribute(107, "aria-label", "Previous slide");
            // Both arrows are disabled at the ends. ShowAsync also ignores out-of-range indexes,
            // so keys and swipes past either end do nothing.
            builder.AddAttribute(108, "disabled", index == 0);
            builder.AddAttribute(109, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => GoAsync(index - 1)));
            builder.OpenComponent<Icon>(110);
            builder.AddComponentParameter(111, "Name", "chevron-left");
            builder.AddComponentParameter(112, "Size", 22);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(114, "span");
            // The index is zero-based, so the counter adds one: with 12 pages the first slide
            // reads "1 / 12".
            builder.AddContent(115, index + 1);
            builder.AddContent(116, " / ");
            builder.AddContent(117, pages.Count);
            builder.CloseElement();

            builder.OpenElement(119, "button");
            builder.AddAttribute(120, "type", "button");
            builder.AddAttribute(121, "aria-label", "Next slide");
            builder.AddAttribute(122, "disabled", index >= pages.Count - 1);
            builder.AddAttribute(123, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => GoAsync(index + 1)));
            builder.OpenComponent<Icon>(124);
            builder.AddComponentParameter(125, "Name", "chevron-right");
            builder.AddComponentParameter(126, "Size", 22);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(128, "button");
            builder.AddAttribute(129, "type", "button");
            builder.AddAttribute(130, "aria-label", "Talk track");
            builder.AddAttribute(131, "aria-pressed", showTalk);
            builder.AddAttribute(132, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { showTalk = !showTalk; }));
            builder.OpenComponent<Icon>(133);
            builder.AddComponentParameter(134, "Name", "mic");
            builder.AddComponentParameter(135, "Size", 18);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(137, "button");
            builder.AddAttribute(138, "type", "button");
            builder.AddAttribute(139, "aria-label", "End");
            builder.AddAttribute(140, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, EndAsync));
            builder.OpenComponent<Icon>(141);
            builder.AddComponentParameter(142, "Name", "close");
            builder.AddComponentParameter(143, "Size", 18);
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            return;
        }

        builder.OpenElement(144, "div");
        builder.AddAttribute(145, "class", "pa-loading");
        builder.OpenComponent<OxSpinner>(146);
        builder.CloseComponent();
        builder.AddContent(147, " ");
        builder.AddMarkupContent(148, "<span class=\"muted\">Opening the deck…</span>");
        builder.CloseElement();
    }

    /// <summary>
    /// Secure-screen mode is turned on before anything is decrypted or shown. An error reason or a
    /// missing deck stops loading at once, and problem then selects the error view.
    /// </summary>
    protected override async Task LoadAsync()
    {
        Device.SecureScreen(true);

        var (opened, keyPages, why) = await Vault.OpenAsync(VersionId);
        deck = opened;
        pages = keyPages;
        problem = why;
        if (problem is not null || deck is null) return;

        // Adding 330 minutes moves UTC five and a half hours ahead before the date is formatted,
        // so any UTC time from 18:30 onward already prints the next day's date.
        mark = $"{Me!.Person} · {Me.StaffCode ?? Me.Code} · {DateTime.UtcNow.AddMinutes(330):d MMM yyyy}";

        // Prices are fetched only when the deck names a product and at least one page is a price
        // slide, so other decks make no call.
        if (deck.ProductId is { } product && pages.Any(x => x.IsPriceSlide))
        {
            try { prices = await Api.PricesAsync(product); }
            catch (Alnotra.Ops.Contracts.OpsApiException) { prices = []; }
        }

        // The phone comes from the first prospect whose id matches the lead. A failed call or no
        // match leaves phone null, which hides the share-by-message button.
        if (Lead is { } leadId)
        {
            try
            {
                var leads = await Api.ProspectsAsync();
                phone = leads.FirstOrDefault(x => x.LeadId == leadId)?.Phone;
            }
            catch (Alnotra.Ops.Contracts.OpsApiException) { }
        }

        await ShowAsync(0);

        // Casting may start partway through the presentation, so it is checked while the slide is on.
        watch = new System.Threading.Timer(_ => InvokeAsync(() =>
        {
            // The lambda runs through InvokeAsync so it sees component state on the renderer's
            // context, and StateHasChanged is called only when the flag actually flips. Both the
            // first check and the interval are two seconds.
            var now = !deck.AllowCasting && Device.IsCasting();
            if (now != casting) { casting = now; StateHasChanged(); }
        }), null, 2000, 2000);
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Refocuses the slide container after each render while a slide is on screen. A failed
        // focus attempt is swallowed so the render does not fail.
        if (slide is not null && !ended)
            try { await frame.FocusAsync(); } catch (InvalidOperationException) { }
    }

    /// <summary>
    /// The range check comes first, so a step past either end neither books time nor reloads. Count
    /// runs before index and slide change, so the time goes to the slide being left. Secure mode is
    /// asserted again before each slide is fetched. slideSince is reset only after the fetch, so
    /// loading time is booked to no slide.
    /// </summary>
    private async Task ShowAsync(int i)
    {
        if (i < 0 || i >= pages.Count) return;
        Count();
        index = i;
        Device.SecureScreen(true);
        slide = await Vault.SlideAsync(VersionId, pages[i]);
        // A null slide switches the page to the error view, and Count skips it later because slide
        // is null.
        if (slide is null) problem = "This deck could not be opened on this device. Update the decks while online.";
        slideSince = DateTime.UtcNow;
    }

    /// <summary>
    /// Adds the time since slideSince to the current slide's total. With no slide shown there is
    /// nothing to book.
    /// </summary>
    private void Count()
    {
        if (slide is null) return;
        // An interrupted visit stops counting rather than adding hours.
        var secs = (int)Math.Min(3600, (DateTime.UtcNow - slideSince).TotalSeconds);
        seconds[slide.PageNo] = seconds.GetValueOrDefault(slide.PageNo) + secs;
    }

    private Task GoAsync(int i) => ShowAsync(i);

    private async Task KeyAsync(KeyboardEventArgs e)
    {
        switch (e.Key)
        {
            // Space is matched as the single-character key " ". Keys not listed are ignored.
            case "ArrowRight" or "PageDown" or " ": await GoAsync(index + 1); break;
            case "ArrowLeft" or "PageUp": await GoAsync(index - 1); break;
            case "Escape": await EndAsync(); break;
        }
    }

    /// <summary>
    /// Remembers where the finger went down. With no touch data it falls back to 0.
    /// </summary>
    private void TouchStart(TouchEventArgs e) => touchX = e.ChangedTouches.FirstOrDefault()?.ClientX ?? 0;

    private async Task TouchEndAsync(TouchEventArgs e)
    {
        // A move of more than 50 pixels turns the slide: going from 300 to 200 gives -100, which
        // is a leftward swipe to the next slide, and +100 goes back. With no touch data on release
        // the delta is 0, so nothing changes.
        var delta = (e.ChangedTouches.FirstOrDefault()?.ClientX ?? touchX) - touchX;
        if (delta < -50) await GoAsync(index + 1);
        else if (delta > 50) await GoAsync(index - 1);
    }

    /// <summary>
    /// Order matters here. The last slide's time is booked before slide is cleared, because Count
    /// needs it. The timer is stopped so it no longer updates the page, and ended switches
    /// rendering to the wrap-up view.
    /// </summary>
    private async Task EndAsync()
    {
        Count();
        slide = null;
        watch?.Dispose();
        ended = true;
        var record = new PresentationInput(
            Vault.DeviceId ?? Guid.Empty, sessionId, VersionId, Lead, Org,
            startedAtUtc, DateTime.UtcNow,
            seconds.Select(s => new SlideSeconds(s.Key, s.Value)).OrderBy(s => s.PageNo).ToList());
        // A false result from the outbox sets recordedOffline, which changes the wrap-up wording
        // and disables the link button. An API error is shown through Problem, while ended stays
        // true.
        try { recordedOffline = !await Outbox.PresentationAsync(record); }
        catch (Alnotra.Ops.Contracts.OpsApiException ex) { Problem = ex.Message; }
    }

    /// <summary>
    /// The customer name typed on the wrap-up page is sent with the session id, and the returned
    /// link is stored so the copy and message buttons appear.
    /// </summary>
    private Task LinkAsync() => ActAsync(async () => link = await Api.SummaryLinkAsync(sessionId, customer), null, false);

    private string Minutes()
    {
        // Rounds the whole session length to minutes. 100 seconds gives 2 and reads "2 minutes",
        // while anything that rounds to 0 or 1 reads "about a minute".
        var m = (int)Math.Round((DateTime.UtcNow - startedAtUtc).TotalMinutes);
        return m > 1 ? $"{m} minutes" : "about a minute";
    }

    public async ValueTask DisposeAsync()
    {
        watch?.Dispose();
        // Leaving without pressing End still records the session if a slide time was booked. A
        // session that never left its first slide has nothing in seconds and is not recorded here.
        if (!ended && deck is not null && seconds.Count > 0) await EndAsync();
        slide = null;
    }
}
