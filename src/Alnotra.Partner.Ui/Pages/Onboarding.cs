/*
 * A Blazor page, built by hand as a render tree, where a partner's owner fills in firm details,
 * uploads documents, enters a bank account and sends everything to Alnotra for checks. LoadAsync
 * fetches an OnboardingState through Api, and every section reads from that state. The inputs
 * write into page fields (details, numbers, holder, account, ifsc) through their ValueChanged
 * callbacks. The save, upload and submit handlers read those fields and pass each call to the
 * inherited ActAsync along with the success message it should show. A successful submit also
 * refreshes the Session.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Data.Entities;
using Alnotra.Partner.Ui.Components;
using Alnotra.Partner.Ui.Services;
using Alnotra.Ui.Components;
using Alnotra.Ui.Components.Kit;

namespace Alnotra.Partner.Ui.Pages;

/// <summary>
/// The partner's online self-serve onboarding: firm details, the documents Alnotra needs, and
/// the bank account for commission. The review and approval stays with the Alnotra staff.
/// </summary>
[Route("/onboarding")]
public class Onboarding : PartnerPage
{
    /// <summary>
    /// Null until LoadAsync stores a result, and still null if the Api returns none. While it is
    /// null, BuildContent shows only the owner-only message.
    /// </summary>
    private OnboardingState? state;
    /// <summary>
    /// Holds the typed firm details for the life of the page. It is readonly, so the same object is
    /// bound to the inputs on every render.
    /// </summary>
    private readonly DetailsForm details = new();
    /// <summary>
    /// One typed number per document type, added only once the partner edits that type's box.
    /// Documents that share a type therefore also share a single entry.
    /// </summary>
    private readonly Dictionary<PartnerDocumentType, string> numbers = new();
    /// <summary>
    /// The bank fields start null and are never pre-filled from state, so the bank form opens empty
    /// and is sent with nulls for any field left untouched.
    /// </summary>
    private string? holder, account, ifsc;

    /// <summary>
    /// The ??= fills FirmName from the invitation only while it is still null, so a name already in
    /// the form is not overwritten.
    /// </summary>
    protected override async Task LoadAsync()
    {
        state = await Api.OnboardingAsync();
        // Pre-fill the firm name from the invitation so the partner only corrects it.
        if (state is not null) details.FirmName ??= state.Name;
    }

    /// <summary>
    /// Sends all six details fields as one OnboardingDetails, in the record's constructor order.
    /// Any required field the partner never typed is still null at this point.
    /// </summary>
    private Task SaveDetailsAsync() => ActAsync(
        () => Api.SaveDetailsAsync(new OnboardingDetails(
            details.FirmName, details.TradeName, details.Pan, details.Gstin, details.ContactName, details.Email)),
        "Details saved.");

    /// <summary>
    /// Sends the three bank fields exactly as typed, with no checks on the client.
    /// </summary>
    private Task SaveBankAsync() => ActAsync(() => Api.SaveBankAsync(holder, account, ifsc), "Bank account saved.");

    private async Task SubmitAsync()
    {
        // ActAsync returns a bool here, and the session is refreshed only when it is true.
        if (await ActAsync(() => Api.SubmitOnboardingAsync(), "Sent to Alnotra. You will hear from us within two working days."))
            await Session.RefreshAsync();
    }

    /// <summary>
    /// Uploads the picked file with whatever number was typed for it.
    /// One flow serves both a photograph and an existing file.
    /// </summary>
    private async Task UploadAsync(PartnerDocumentType type, bool camera)
    {
        // A null file means the partner cancelled the camera or the picker. In that case the
        // method returns before ActAsync, so no notice is shown.
        var file = camera ? await Device.TakePhotoAsync() : await Device.PickDocumentAsync();
        if (file is null) return;
        await ActAsync(async () =>
        {
            // There are two steps, in order. The bytes are uploaded first to get an id, and that
            // id is then attached to the document type. The number sent is only what was typed
            // into numbers for this type. If nothing was typed, null is sent even when the box
            // showed a stored d.Number.
            var id = await Api.UploadAsync(file.FileName, file.ContentType, file.Bytes);
            await Api.UploadDocumentAsync(type, id, numbers.GetValueOrDefault(type));
        }, "Uploaded.");
    }

    /// <summary>A document that carries a number — PAN, GSTIN or Aadhaar.</summary>
    internal static bool NeedsNumber(PartnerDocumentType t)
        => t is PartnerDocumentType.Pan or PartnerDocumentType.GstCertificate
            or PartnerDocumentType.OwnerIdentity;

    /// <summary>What the number box next to a document is asking for.</summary>
    internal static string NumberHint(PartnerDocumentType t) => t switch
    {
        PartnerDocumentType.Pan => "PAN number",
        PartnerDocumentType.GstCertificate => "GSTIN",
        _ => "Aadhaar or ID number",
    };

    /// <summary>
    /// Mutable holder that the text inputs bind to; its values are read only by SaveDetailsAsync.
    /// </summary>
    private sealed class DetailsForm
    {
        /// <summary>
        /// null! lets the required fields start null without a compiler warning. That null is what
        /// the ??= in LoadAsync relies on.
        /// </summary>
        public string FirmName { get; set; } = null!;
        public string? TradeName { get; set; }
        public string Pan { get; set; } = null!;
        public string? Gstin { get; set; }
        public string ContactName { get; set; } = null!;
        public string Email { get; set; } = null!;
    }

    /// <summary>
    /// The outer page frame holds Notices for Problem and Notice, then Busy. Busy receives the
    /// loading flags, a retry that calls ReloadAsync, and BuildContent as its child content. The
    /// sequence numbers are fixed per call site, which Blazor's diffing expects. Gaps in the
    /// numbering do no harm.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<OxPage>(0);
        __builder.AddComponentParameter(1, "Title", "Become an Alnotra partner");
        // With state loaded, the subtitle joins the level's display name and Covers with " · ".
        // Before then it is null.
        __builder.AddComponentParameter(2, "SubTitle", state is null ? null : PartnerNames.Level(state.Level) + " · " + state.Covers);
        __builder.AddComponentParameter(3, "Icon", "sparkle");
        __builder.AddAttribute(4, "ChildContent", (RenderFragment)(__builder2 =>
        {
            __builder2.OpenComponent<Notices>(5);
            __builder2.AddComponentParameter(6, "Problem", Problem);
            __builder2.AddComponentParameter(7, "Notice", Notice);
            __builder2.CloseComponent();
            __builder2.OpenComponent<Busy>(9);
            __builder2.AddComponentParameter(10, "Loading", Loading);
            __builder2.AddComponentParameter(11, "Error", LoadError);
            __builder2.AddComponentParameter(12, "OnRetry", EventCallback.Factory.Create(this, ReloadAsync));
            // The method group is cast to RenderFragment so Busy can render BuildContent as its
            // child content.
            __builder2.AddAttribute(13, "ChildContent", (RenderFragment)BuildContent);
            __builder2.CloseComponent();
        }));
        __builder.CloseComponent();
    }

    private void BuildContent(RenderTreeBuilder __builder3)
    {
        // A missing state shows a single EmptyState. The early return skips every section below,
        // all of which dereference state.
        if (state is null)
        {
            __builder3.OpenComponent<EmptyState>(14);
            __builder3.AddComponentParameter(15, "Text", "Only the partner's owner fills in the onboarding.");
            __builder3.AddComponentParameter(16, "Icon", "lock");
            __builder3.CloseComponent();
            return;
        }

        __builder3.OpenComponent<OxMessage>(17);
        // Only ActionRequired raises the message to a warning. Every other status shows as info.
        __builder3.AddComponentParameter(18, "Severity", state.Status == PartnerStatus.ActionRequired ? Severity.Warning : Severity.Info);
        __builder3.AddComponentParameter(19, "Title", StatusText(state.Status));
        __builder3.AddComponentParameter(20, "Text", state.NextStep);
        __builder3.AddAttribute(21, "ChildContent", (RenderFragment)(__builder4 =>
        {
            // The reason paragraph appears only when the state carries a StatusReason.
            if (state.StatusReason is not null)
            {
                __builder4.OpenElement(22, "p");
                __builder4.AddAttribute(23, "class", "small");
                __builder4.AddContent(24, state.StatusReason);
                __builder4.CloseElement();
            }
        }));
        __builder3.CloseComponent();
        // Shows who added the partner, only when a Sponsor is present.
        if (state.Sponsor is not null)
        {
            __builder3.OpenElement(25, "p");
            __builder3.AddAttribute(26, "class", "small muted");
            __builder3.AddContent(27, "Added by ");
            __builder3.AddContent(28, state.Sponsor);
            __builder3.AddContent(29, ".");
            __builder3.CloseElement();
        }

        __builder3.OpenComponent<OxSection>(30);
        __builder3.AddComponentParameter(31, "Title", "1 · Your firm");
        __builder3.AddComponentParameter(32, "Icon", "building");
        __builder3.AddComponentParameter(33, "Collapsible", true);
        // A section already marked done starts folded. An unfinished section opens ready for
        // input.
        __builder3.AddComponentParameter(34, "StartFolded", state.DetailsDone);
        __builder3.AddAttribute(35, "ChildContent", (RenderFragment)(__builder4 =>
        {
            __builder4.OpenElement(36, "div");
            __builder4.AddAttribute(37, "class", "pa-form");

            __builder4.OpenComponent<PText>(38);
            __builder4.AddComponentParameter(39, "Label", "Firm's legal name");
            __builder4.AddComponentParameter(40, "Required", true);
            __builder4.AddComponentParameter(41, "MaxLength", 200);
            __builder4.AddComponentParameter(42, "Value", details.FirmName);
            // An EventCallback created with this as receiver re-renders the page after the value
            // is stored. The form therefore stays in step with details without a manual
            // StateHasChanged.
            __builder4.AddComponentParameter(43, "ValueChanged", EventCallback.Factory.Create<string>(this, v => details.FirmName = v));
            __builder4.CloseComponent();

            __builder4.OpenComponent<PText>(45);
            __builder4.AddComponentParameter(46, "Label", "Trade name (if different)");
            __builder4.AddComponentParameter(47, "MaxLength", 200);
            __builder4.AddComponentParameter(48, "Value", details.TradeName);
            __builder4.AddComponentParameter(49, "ValueChanged", EventCallback.Factory.Create<string>(this, v => details.TradeName = v));
            __builder4.CloseComponent();

            __builder4.OpenComponent<PText>(51);
            __builder4.AddComponentParameter(52, "Label", "PAN of the firm or proprietor");
            // The limit of 10 matches the length of the placeholder shown below it.
            __builder4.AddComponentParameter(53, "MaxLength", 10);
            __builder4.AddComponentParameter(54, "Placeholder", "ABCDE1234F");
            __builder4.AddComponentParameter(55, "Required", true);
            __builder4.AddComponentParameter(56, "Value", details.Pan);
            __builder4.AddComponentParameter(57, "ValueChanged", EventCallback.Factory.Create<string>(this, v => details.Pan = v));
            __builder4.CloseComponent();

            __builder4.OpenComponent<PText>(59);
            __builder4.AddComponentParameter(60, "Label", "GSTIN (if registered)");
            __builder4.AddComponentParameter(61, "MaxLength", 15);
            __builder4.AddComponentParameter(62, "Value", details.Gstin);
            __builder4.AddComponentParameter(63, "ValueChanged", EventCallback.Factory.Create<string>(this, v => details.Gstin = v));
            __builder4.CloseComponent();

            __builder4.OpenComponent<PText>(65);
            __builder4.AddComponentParameter(66, "Label", "Contact person");
            __builder4.AddComponentParameter(67, "MaxLength", 120);
            __builder4.AddComponentParameter(68, "Required", true);
            __builder4.AddComponentParameter(69, "Value", details.ContactName);
            __builder4.AddComponentParameter(70, "ValueChanged", EventCallback.Factory.Create<string>(this, v => details.ContactName = v));
            __builder4.CloseComponent();

            __builder4.OpenComponent<PText>(72);
            __builder4.AddComponentParameter(73, "Label", "Email");
            __builder4.AddComponentParameter(74, "Type", "email");
            __builder4.AddComponentParameter(75, "MaxLength", 200);
            __builder4.AddComponentParameter(76, "Required", true);
            __builder4.AddComponentParameter(77, "Value", details.Email);
            __builder4.AddComponentParameter(78, "ValueChanged", EventCallback.Factory.Create<string>(this, v => details.Email = v));
            __builder4.CloseComponent();

            __builder4.CloseElement();

            __builder4.OpenComponent<OxButton>(80);
            __builder4.AddComponentParameter(81, "Text", "Save details");
            __builder4.AddComponentParameter(82, "Icon", "save");
            __builder4.AddComponentParameter(83, "Variant", ButtonVariant.Primary);
            // Every action button on the page is disabled while Working is true.
            __builder4.AddComponentParameter(84, "Disabled", Working);
            __builder4.AddComponentParameter(85, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveDetailsAsync));
            __builder4.CloseComponent();
        }));
        __builder3.CloseComponent();

        __builder3.OpenComponent<OxSection>(86);
        __builder3.AddComponentParameter(87, "Title", "2 · Documents");
        __builder3.AddComponentParameter(88, "Icon", "file");
        // The badge counts documents still waiting on the partner: those with no status or
        // Rejected. For example, two with no status, one Rejected and two Verified give a count of
        // 3.
        __builder3.AddComponentParameter(89, "Count", state.Documents.Count(d => d.Status is null or PartnerDocumentStatus.Rejected));
        __builder3.AddAttribute(90, "ChildContent", (RenderFragment)(__builder4 =>
        {
            __builder4.OpenElement(91, "ul");
            __builder4.AddAttribute(92, "class", "pa-list");
            // Each row reuses the same sequence numbers. Blazor matches the rows by position
            // because no key is set.
            foreach (var d in state.Documents)
            {
                __builder4.OpenElement(93, "li");
                __builder4.AddAttribute(94, "class", "pa-row pa-doc");

                __builder4.OpenElement(95, "div");
                __builder4.AddAttribute(96, "class", "pa-row-main");
                __builder4.OpenElement(97, "strong");
                __builder4.AddContent(98, d.Name);
                if (d.Mandatory)
                    __builder4.AddMarkupContent(99, "<span class=\"oxi-req\" aria-hidden=\"true\">*</span>");
                __builder4.CloseElement();
                __builder4.OpenElement(101, "span");
                // Rejected documents get the pa-late class, and every other status gets muted.
                __builder4.AddAttribute(102, "class", "small " + (d.Status is PartnerDocumentStatus.Rejected ? "pa-late" : "muted"));
                __builder4.AddContent(103, PartnerNames.Doc(d.Status));
                // A note is appended after " · ". Without a note, an empty string is added.
                __builder4.AddContent(104, d.Note is null ? "" : " · " + d.Note);
                __builder4.CloseElement();
                // The number sits under the file: it is what tells two certificates of the same kind apart.
                if (NeedsNumber(d.Type))
                {
                    __builder4.OpenComponent<PText>(105);
                    __builder4.AddComponentParameter(106, "Placeholder", NumberHint(d.Type));
                    // A typed value wins over the stored one. If nothing was typed for this type,
                    // the box shows d.Number from the server.
                    __builder4.AddComponentParameter(107, "Value", numbers.GetValueOrDefault(d.Type) ?? d.Number);
                    // The lambda captures this iteration's d, so each box writes under its own
                    // document type.
                    __builder4.AddComponentParameter(108, "ValueChanged", EventCallback.Factory.Create<string>(this, v => numbers[d.Type] = v));
                    __builder4.AddComponentParameter(109, "MaxLength", 20);
                    __builder4.CloseComponent();
                }
                __builder4.CloseElement();

                // Nothing is settled yet: photograph it, or pick a file.
                if (d.Status is not PartnerDocumentStatus.Verified && state.Status != PartnerStatus.PendingHqCheck)
                {
                    // These buttons are reached only for documents that are not Verified, and not
                    // while the partner is PendingHqCheck. Otherwise the row offers no upload.
                    __builder4.OpenElement(110, "div");
                    __builder4.AddAttribute(111, "class", "pa-row-actions");
                    __builder4.OpenComponent<OxButton>(112);
                    __builder4.AddComponentParameter(113, "Icon", "camera");
                    __builder4.AddComponentParameter(114, "Tooltip", "Photograph it");
                    __builder4.AddComponentParameter(115, "Size", ButtonSize.Small);
                    __builder4.AddComponentParameter(116, "Disabled", Working);
                    // Both buttons run the same UploadAsync for this row's type; they differ only
                    // in the camera flag.
                    __builder4.AddComponentParameter(117, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => UploadAsync(d.Type, camera: true)));
                    __builder4.CloseComponent();
                    __builder4.OpenComponent<OxButton>(119);
                    __builder4.AddComponentParameter(120, "Icon", "paperclip");
                    __builder4.AddComponentParameter(121, "Tooltip", "Pick a file");
                    __builder4.AddComponentParameter(122, "Size", ButtonSize.Small);
                    __builder4.AddComponentParameter(123, "Disabled", Working);
                    __builder4.AddComponentParameter(124, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => UploadAsync(d.Type, camera: false)));
                    __builder4.CloseComponent();
                    __builder4.CloseElement();
                }
                __builder4.CloseElement();
            }
            __builder4.CloseElement();
            // Static guidance, rendered once after the list.
            __builder4.AddMarkupContent(126, "<p class=\"small muted\">Aadhaar: only the last four digits are kept. Photos and PDFs up to 8 MB.</p>");
        }));
        __builder3.CloseComponent();

        __builder3.OpenComponent<OxSection>(127);
        __builder3.AddComponentParameter(128, "Title", "3 · Bank account for commission");
        __builder3.AddComponentParameter(129, "Icon", "wallet");
        __builder3.AddComponentParameter(130, "Collapsible", true);
        // Folds the bank section when the state already marks it done, as with the details
        // section.
        __builder3.AddComponentParameter(131, "StartFolded", state.BankDone);
        __builder3.AddAttribute(132, "ChildContent", (RenderFragment)(__builder4 =>
        {
            __builder4.OpenElement(133, "div");
            __builder4.AddAttribute(134, "class", "pa-form");

            __builder4.OpenComponent<PText>(135);
            __builder4.AddComponentParameter(136, "Label", "Account holder's name");
            __builder4.AddComponentParameter(137, "MaxLength", 120);
            // Bound to the page fields rather than to state, so a bank account saved earlier is
            // not shown here.
            __builder4.AddComponentParameter(138, "Value", holder);
            __builder4.AddComponentParameter(139, "ValueChanged", EventCallback.Factory.Create<string>(this, v => holder = v));
            __builder4.CloseComponent();

            __builder4.OpenComponent<PText>(141);
            __builder4.AddComponentParameter(142, "Label", "Account number");
            __builder4.AddComponentParameter(143, "InputMode", "numeric");
            __builder4.AddComponentParameter(144, "MaxLength", 20);
            __builder4.AddComponentParameter(145, "Value", account);
            __builder4.AddComponentParameter(146, "ValueChanged", EventCallback.Factory.Create<string>(this, v => account = v));
            __builder4.CloseComponent();

            __builder4.OpenComponent<PText>(148);
            __builder4.AddComponentParameter(149, "Label", "IFSC");
            __builder4.AddComponentParameter(150, "MaxLength", 11);
            __builder4.AddComponentParameter(151, "Placeholder", "SBIN0001234");
            __builder4.AddComponentParameter(152, "Value", ifsc);
            __builder4.AddComponentParameter(153, "ValueChanged", EventCallback.Factory.Create<string>(this, v => ifsc = v));
            __builder4.CloseComponent();

            __builder4.CloseElement();
            __builder4.AddMarkupContent(155, "<p class=\"small muted\">Upload a cancelled cheque of the same account above. Commission is paid only to an account in the firm's name.</p>");

            __builder4.OpenComponent<OxButton>(156);
            __builder4.AddComponentParameter(157, "Text", "Save bank account");
            __builder4.AddComponentParameter(158, "Icon", "save");
            __builder4.AddComponentParameter(159, "Disabled", Working);
            __builder4.AddComponentParameter(160, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveBankAsync));
            __builder4.CloseComponent();
        }));
        __builder3.CloseComponent();

        __builder3.OpenComponent<OxSection>(161);
        __builder3.AddComponentParameter(162, "Title", "4 · Agreement and training");
        __builder3.AddComponentParameter(163, "Icon", "check-circle");
        __builder3.AddAttribute(164, "ChildContent", (RenderFragment)(__builder4 =>
        {
            __builder4.OpenElement(165, "p");
            // Read-only status text. The page offers no action for the agreement or for training.
            __builder4.AddContent(166, state.AgreementSigned ? "Agreement signed." : "Alnotra sends the partner agreement for e-signing once your documents are checked.");
            __builder4.CloseElement();
            __builder4.OpenElement(168, "p");
            __builder4.AddContent(169, state.TrainingDone ? "Training done." : "Training on the products is booked by Alnotra after the checks.");
            __builder4.CloseElement();
        }));
        __builder3.CloseComponent();

        // One way forward from here, so it sits on its own rather than fighting for the row.
        __builder3.OpenElement(170, "div");
        __builder3.AddAttribute(171, "class", "pa-bar");
        __builder3.OpenComponent<OxButton>(172);
        __builder3.AddComponentParameter(173, "Text", "Send to Alnotra for checks");
        __builder3.AddComponentParameter(174, "Icon", "send");
        __builder3.AddComponentParameter(175, "Variant", ButtonVariant.Primary);
        // The button is disabled when the server says the partner cannot submit yet, or while
        // another action is running.
        __builder3.AddComponentParameter(176, "Disabled", !state.CanSubmit || Working);
        __builder3.AddComponentParameter(177, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SubmitAsync));
        __builder3.CloseComponent();
        __builder3.CloseElement();
    }

    /// <summary>
    /// Maps each known status to a heading. Any other status shows its enum name through ToString.
    /// </summary>
    private static string StatusText(PartnerStatus s) => s switch
    {
        PartnerStatus.Invited => "You have been invited",
        PartnerStatus.PreOnboarded => "Onboarding started",
        PartnerStatus.PendingHqCheck => "With Alnotra for checks",
        PartnerStatus.ActionRequired => "Alnotra needs some changes",
        PartnerStatus.Complete => "Checks passed",
        _ => s.ToString(),
    };
}
