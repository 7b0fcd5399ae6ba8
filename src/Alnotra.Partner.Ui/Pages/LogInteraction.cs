/*
 * A card form in which a field rep records one contact about a lead, a partner firm or both, as
 * set by the LeadId and OrganisationId parameters. The kind and outcome chip groups, the notes box
 * and the next-step date and text write straight into fields, and PhotoAsync appends uploaded file
 * ids to photos. For a visit, SaveAsync first reads the location. It then packs everything into
 * one InteractionInput and hands that to FieldOutbox, which reports whether the entry went out at
 * once or stayed on the phone. After a successful save, the typed fields, the location and the
 * photos are cleared, while kind and outcome stay as picked. OnSaved is raised last.
 */
namespace Alnotra.Partner.Ui.Pages;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Alnotra.Partner.Ui.Components;
using Alnotra.Partner.Ui.Services;
using Alnotra.Ui.Components.Kit;

/// <summary>Log what happened with a lead, or with a partner's firm, as a field rep.</summary>
public class LogInteraction : PartnerPage
{
    /// <summary>
    /// The chips appear in this order, and a kind that is not listed cannot be picked on this form.
    /// </summary>
    private static readonly InteractionKind[] Kinds =
    [
        InteractionKind.Visit, InteractionKind.Call, InteractionKind.WhatsApp,
        InteractionKind.Demo, InteractionKind.Note,
    ];

    /// <summary>
    /// The outcome chips appear in this order, and only these five outcomes can be picked here.
    /// </summary>
    private static readonly InteractionOutcome[] Outcomes =
    [
        InteractionOutcome.Interested, InteractionOutcome.CallBack,
        InteractionOutcome.NotNow, InteractionOutcome.NotInterested, InteractionOutcome.Won,
    ];

    /// <summary>
    /// Ids returned by UploadAsync, in the order the photos were taken; they are sent with the save
    /// and cleared only after that save succeeds.
    /// </summary>
    private readonly List<Guid> photos = [];
    /// <summary>
    /// A fresh form starts at Visit with the outcome Interested. Neither value is reset after a
    /// save, so the next entry reuses the last choices.
    /// </summary>
    private InteractionOutcome outcome = InteractionOutcome.Interested;
    private InteractionKind kind = InteractionKind.Visit;
    private string? notes;
    private string? nextText;
    private DateOnly? nextOn;
    /// <summary>
    /// The location read during the latest visit save; it is null until then and null again after a
    /// successful save.
    /// </summary>
    private GeoFix? fix;
    /// <summary>
    /// True only while LocationAsync is awaited; this flag is kept apart from the base Working
    /// flag.
    /// </summary>
    private bool saving;

    /// <summary>The lead this is about, if any.</summary>
    [Parameter] public Guid? LeadId { get; set; }

    /// <summary>The partner's firm being worked on, if any.</summary>
    [Parameter] public Guid? OrganisationId { get; set; }

    /// <summary>Raised after a save so the parent can reload.</summary>
    [Parameter] public EventCallback OnSaved { get; set; }

    [Inject] private FieldOutbox Outbox { get; set; } = default!;

    /// <summary>
    /// Nothing is fetched here; the form starts from its field defaults and its parameters.
    /// </summary>
    protected override Task LoadAsync() => Task.CompletedTask;

    private async Task PhotoAsync()
    {
        PickedFile? file = await this.Device.TakePhotoAsync();
        // A null result returns before any upload and leaves photos unchanged.
        if (file is null)
        {
            return;
        }

        // The id is added only after UploadAsync returns it, so a failed upload adds nothing, and
        // the photo count shown below grows by one per success.
        await this.ActAsync(async () => this.photos.Add(await this.Api.UploadAsync(file.FileName, file.ContentType, file.Bytes)), null, false);
    }

    private async Task SaveAsync()
    {
        // A tap that arrives while the location is still being read starts nothing.
        if (this.saving)
        {
            return;
        }

        // A visit records where it happened.
        if (this.kind == InteractionKind.Visit)
        {
            // The flag is set before the await, so a second tap during the read with its 12-second
            // limit hits the check above. The finally block clears it even when the read throws.
            this.saving = true;
            try
            {
                // A null fix leaves latitude, longitude and accuracy null in the input. For other
                // kinds no new read happens here.
                this.fix = await this.Device.LocationAsync(TimeSpan.FromSeconds(12));
            }
            finally
            {
                this.saving = false;
            }
        }

        // A new Guid is drawn on every call, so a retry after a failed save carries a different
        // id. OccurredAtUtc is taken after the location read, not at the tap. PhotoFileIds gets a
        // copy from ToList, so clearing photos afterwards does not empty the input that was handed
        // on.
        InteractionInput input = new(
            Id: Guid.NewGuid(),
            LeadCaseId: this.LeadId,
            OrganisationId: this.OrganisationId,
            Kind: this.kind,
            OccurredAtUtc: DateTime.UtcNow,
            Outcome: this.outcome,
            Notes: this.notes,
            NextStepOn: this.nextOn,
            NextStepText: this.nextText,
            Latitude: this.fix?.Latitude,
            Longitude: this.fix?.Longitude,
            AccuracyMetres: this.fix?.AccuracyMetres,
            PhotoFileIds: this.photos.ToList());

        // The lambda sets this only once LogAsync returns, and the notice below reads it only when
        // ActAsync reports true.
        bool sentNow = false;
        if (await this.ActAsync(async () => sentNow = await this.Outbox.LogAsync(input), null, false))
        {
            // True means the outbox sent the entry now; false means it was kept on the device for
            // later.
            this.Notice = sentNow ? "Saved." : "Saved on the phone; it goes to Alnotra when there is a signal.";
            // A chained assignment nulls both notes and nextText; kind and outcome are kept.
            this.notes = this.nextText = null;
            this.nextOn = null;
            this.fix = null;
            this.photos.Clear();
            // The callback is raised only after the reset, so the parent reloads with the emptied
            // form in place.
            await this.OnSaved.InvokeAsync();
        }
    }

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<OxCard>(0);
        __builder.AddComponentParameter(1, "Title", "Log what happened");
        __builder.AddComponentParameter(2, "Icon", "edit");
        __builder.AddAttribute(3, "ChildContent", (RenderFragment)(__builder2 =>
        {
            __builder2.OpenElement(4, "div");
            __builder2.AddAttribute(5, "class", "pa-kinds");
            __builder2.AddAttribute(6, "role", "radiogroup");
            __builder2.AddAttribute(7, "aria-label", "What happened");
            foreach (InteractionKind k in Kinds)
            {
                __builder2.OpenElement(8, "button");
                __builder2.AddAttribute(9, "type", "button");
                // The selected chip gets the class on, and the others keep a trailing space, which
                // browsers ignore.
                __builder2.AddAttribute(10, "class", "pa-chip " + (this.kind == k ? "on" : ""));
                __builder2.AddAttribute(11, "role", "radio");
                __builder2.AddAttribute(12, "aria-checked", this.kind == k);
                // k is the foreach variable and fresh on each iteration, so each chip sets its own
                // kind.
                __builder2.AddAttribute(13, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => this.kind = k));
                __builder2.AddContent(14, PartnerNames.Kind(k));
                __builder2.CloseElement();
            }
            __builder2.CloseElement();
            __builder2.AddMarkupContent(15, "\n    ");
            __builder2.OpenElement(16, "div");
            __builder2.AddAttribute(17, "class", "pa-kinds");
            __builder2.AddAttribute(18, "role", "radiogroup");
            __builder2.AddAttribute(19, "aria-label", "Outcome");
            foreach (InteractionOutcome o in Outcomes)
            {
                __builder2.OpenElement(20, "button");
                __builder2.AddAttribute(21, "type", "button");
                __builder2.AddAttribute(22, "class", "pa-chip " + (this.outcome == o ? "on" : ""));
                __builder2.AddAttribute(23, "role", "radio");
                __builder2.AddAttribute(24, "aria-checked", this.outcome == o);
                __builder2.AddAttribute(25, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => this.outcome = o));
                __builder2.AddContent(26, PartnerNames.Outcome(o));
                __builder2.CloseElement();
            }
            __builder2.CloseElement();
            __builder2.AddMarkupContent(27, "\n    ");
            __builder2.OpenComponent<PText>(28);
            __builder2.AddComponentParameter(29, "Label", "What was discussed");
            __builder2.AddComponentParameter(30, "Multiline", true);
            __builder2.AddComponentParameter(31, "MaxLength", 2000);
            __builder2.AddComponentParameter(32, "Value", this.notes);
            __builder2.AddComponentParameter(33, "ValueChanged", EventCallback.Factory.Create<string?>(this, (string? __value) => this.notes = __value));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(34, "\n    ");
            __builder2.OpenElement(35, "div");
            __builder2.AddAttribute(36, "class", "pa-two");
            __builder2.OpenElement(37, "div");
            __builder2.AddAttribute(38, "class", "oxi-field");
            __builder2.AddMarkupContent(39, "<label class=\"oxi-label\">Next step on</label>\n            ");
            __builder2.OpenElement(40, "div");
            __builder2.AddAttribute(41, "class", "oxi-box");
            __builder2.OpenElement(42, "input");
            __builder2.AddAttribute(43, "class", "oxi-input");
            __builder2.AddAttribute(44, "type", "date");
            // HTML date inputs use yyyy-MM-dd, so both the minimum and the value are formatted
            // with the invariant culture. Setting TodayIst as the minimum keeps earlier days out
            // of the picker.
            __builder2.AddAttribute(45, "min", PartnerPage.TodayIst.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture));
            __builder2.AddAttribute(46, "value", BindConverter.FormatValue(this.nextOn, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture));
            // The binder parses the chosen yyyy-MM-dd string back into nextOn, and an empty input
            // gives null.
            __builder2.AddAttribute(47, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => this.nextOn = __value, this.nextOn, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture));
            // Marks that onchange writes the value attribute, so the render diff keeps the box and
            // nextOn in step.
            __builder2.SetUpdatesAttributeName("value");
            __builder2.CloseElement();
            __builder2.CloseElement();
            __builder2.CloseElement();
            __builder2.AddMarkupContent(48, "\n        ");
            __builder2.OpenComponent<PText>(49);
            __builder2.AddComponentParameter(50, "Label", "Next step");
            __builder2.AddComponentParameter(51, "Placeholder", "Call back with prices");
            __builder2.AddComponentParameter(52, "MaxLength", 200);
            __builder2.AddComponentParameter(53, "Value", this.nextText);
            __builder2.AddComponentParameter(54, "ValueChanged", EventCallback.Factory.Create<string?>(this, (string? __value) => this.nextText = __value));
            __builder2.CloseComponent();
            __builder2.CloseElement();
            // The check-in line appears only for a visit. While fix is null it explains the
            // check-in; once fix is set it shows the accuracy, printing 0 m when the accuracy is
            // null.
            if (this.kind == InteractionKind.Visit)
            {
                __builder2.OpenElement(55, "p");
                __builder2.AddAttribute(56, "class", "small " + (this.fix is null ? "muted" : ""));
                if (this.fix is null)
                {
                    __builder2.AddContent(57, "The visit is checked in where you are when you save (location on).");
                }
                else
                {
                    __builder2.AddMarkupContent(58, "Checked in · within ");
                    __builder2.AddContent(59, this.fix.AccuracyMetres ?? 0);
                    __builder2.AddContent(60, " m");
                }
                __builder2.CloseElement();
            }
            // Shown once at least one upload has succeeded; two photos, for example, read 2
            // photo(s) attached.
            if (this.photos.Count > 0)
            {
                __builder2.OpenElement(61, "p");
                __builder2.AddAttribute(62, "class", "small");
                __builder2.AddContent(63, this.photos.Count);
                __builder2.AddContent(64, " photo(s) attached.");
                __builder2.CloseElement();
            }
            __builder2.OpenComponent<Components.Notices>(65);
            __builder2.AddComponentParameter(66, "Problem", this.Problem);
            __builder2.AddComponentParameter(67, "Notice", this.Notice);
            __builder2.CloseComponent();
        }
        ));
        __builder.AddAttribute(68, "Footer", (RenderFragment)(__builder2 =>
        {
            __builder2.OpenComponent<OxButton>(69);
            __builder2.AddComponentParameter(70, "Icon", "camera");
            __builder2.AddComponentParameter(71, "Text", "Photo");
            __builder2.AddComponentParameter(72, "Size", ButtonSize.Small);
            __builder2.AddComponentParameter(73, "Disabled", this.Working);
            // The photo button depends only on Working, so it stays usable while the location is
            // being read.
            __builder2.AddComponentParameter(74, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, this.PhotoAsync));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(75, "\n        ");
            __builder2.OpenComponent<OxButton>(76);
            __builder2.AddComponentParameter(77, "Text", "Save");
            __builder2.AddComponentParameter(78, "Icon", "save");
            __builder2.AddComponentParameter(79, "Variant", ButtonVariant.Primary);
            // Both footer buttons are disabled while Working is set, and Save also while the
            // location is read, so a save or photo cannot be started twice from here.
            __builder2.AddComponentParameter(80, "Disabled", this.Working || this.saving);
            __builder2.AddComponentParameter(81, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, this.SaveAsync));
            __builder2.CloseComponent();
        }
        ));
        __builder.CloseComponent();
    }
}
