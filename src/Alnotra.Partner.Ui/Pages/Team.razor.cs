/*
 * Builds the partner's team page by hand as a render tree. It has an invite form that opens and
 * closes, a staff list with this month's figures and buttons that depend on each person's status,
 * and a list of check-ins for one chosen day. LoadAsync fills three lists from Api.
 * BuildRenderTree reads only those lists, the form fields and the base flags, so any change shows
 * on the next render. Each server write goes through ActAsync, and InviteAsync uses its boolean
 * result to decide whether to close the form. DayAsync moves the shown day and refetches only the
 * check-ins.
 */
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Alnotra.Partner.Ui.Components;
using Alnotra.Partner.Ui.Services;
using Alnotra.Ui.Components;
using Alnotra.Ui.Components.Kit;

namespace Alnotra.Partner.Ui.Pages;

/// <summary>
/// Served at /team. The API client, the Working and Loading flags, ActAsync, ReloadAsync and the
/// notices all come from PartnerPage; this class holds the page state.
/// </summary>
[Route("/team")]
public class Team : PartnerPage
{
    /// <summary>What the owner can hire under.</summary>
    private static readonly IReadOnlyList<(string Code, string Name)> Roles =
    [
        ("agent", "Sales executive"),
        ("technician", "Technician"),
        ("accounts", "Accounts"),
        ("manager", "Manager"),
    ];

    /// <summary>
    /// Filled by LoadAsync. It starts empty so a render before loading finishes draws an empty list
    /// instead of failing on null.
    /// </summary>
    private List<PartnerStaffRow> staff = [];
    /// <summary>
    /// This month's figures, at most one row used per person, matched to staff by UserId while
    /// rendering.
    /// </summary>
    private List<StaffActivity> activity = [];
    /// <summary>
    /// Check-ins for the current value of day, replaced by LoadAsync and DayAsync.
    /// </summary>
    private List<CheckIn> checkins = [];
    /// <summary>
    /// A field initializer cannot read instance members, so TodayIst is static here. It is read
    /// once when the page object is built, and day then stays fixed until the arrows move it.
    /// </summary>
    private DateOnly day = TodayIst;

    /// <summary>
    /// Toggled by the header button; the form fields keep their values while the form is hidden.
    /// </summary>
    private bool adding;
    /// <summary>
    /// Name and mobile gate the Add button; email is optional and not checked on this page.
    /// </summary>
    private string? name, mobile, email;
    /// <summary>
    /// These defaults survive a successful invite, because InviteAsync clears only name, mobile and
    /// email. "agent" is the first code in Roles.
    /// </summary>
    private string isd = "+91";
    private string role = "agent";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals so Blazor can diff renders by position. Inside loops
        // the same numbers repeat for each item.
        builder.OpenComponent<OxPage>(0);
        builder.AddComponentParameter(1, "Title", "Team");
        builder.AddComponentParameter(2, "Icon", "users");
        builder.AddComponentParameter(3, "SubTitle", Me.Partner);
        builder.AddAttribute(4, "Actions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<OxButton>(5);
            actions.AddComponentParameter(6, "Text", "Add a person");
            actions.AddComponentParameter(7, "Icon", "plus");
            actions.AddComponentParameter(8, "Variant", ButtonVariant.Primary);
            // Only flips visibility; closing the form this way does not clear what was typed.
            actions.AddComponentParameter(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { adding = !adding; }));
            actions.CloseComponent();
        }));
        builder.AddAttribute(10, "ChildContent", (RenderFragment)(body =>
        {
            body.OpenComponent<Notices>(11);
            body.AddComponentParameter(12, "Problem", Problem);
            body.AddComponentParameter(13, "Notice", Notice);
            body.CloseComponent();

            // The form card renders only while adding is true, so the Add button and its checks
            // exist only then.
            if (adding)
            {
                body.OpenComponent<OxCard>(14);
                body.AddComponentParameter(15, "Title", "Add a person");
                body.AddComponentParameter(16, "Icon", "plus");
                body.AddComponentParameter(17, "SubTitle", "They get a message to sign in and finish their checks.");
                body.AddAttribute(18, "ChildContent", (RenderFragment)(form =>
                {
                    form.OpenElement(19, "div");
                    form.AddAttribute(20, "class", "pa-form");

                    form.OpenComponent<PText>(21);
                    form.AddComponentParameter(22, "Label", "Full name");
                    form.AddComponentParameter(23, "Required", true);
                    form.AddComponentParameter(24, "MaxLength", 120);
                    form.AddComponentParameter(25, "Value", name);
                    form.AddComponentParameter(26, "ValueChanged", EventCallback.Factory.Create<string>(this, (string v) => { name = v; }));
                    form.CloseComponent();
                    form.AddMarkupContent(27, " ");

                    form.OpenComponent<PMobile>(28);
                    form.AddComponentParameter(29, "Label", "Mobile");
                    form.AddComponentParameter(30, "Required", true);
                    form.AddComponentParameter(31, "Isd", isd);
                    form.AddComponentParameter(32, "IsdChanged", EventCallback.Factory.Create<string>(this, (string v) => { isd = v; }));
                    form.AddComponentParameter(33, "Mobile", mobile);
                    form.AddComponentParameter(34, "MobileChanged", EventCallback.Factory.Create<string>(this, (string v) => { mobile = v; }));
                    form.CloseComponent();
                    form.AddMarkupContent(35, " ");

                    form.OpenComponent<PText>(36);
                    form.AddComponentParameter(37, "Label", "Email");
                    form.AddComponentParameter(38, "Type", "email");
                    form.AddComponentParameter(39, "MaxLength", 200);
                    form.AddComponentParameter(40, "Value", email);
                    form.AddComponentParameter(41, "ValueChanged", EventCallback.Factory.Create<string>(this, (string v) => { email = v; }));
                    form.CloseComponent();
                    form.AddMarkupContent(42, " ");

                    form.OpenComponent<PSelect<string>>(43);
                    form.AddComponentParameter(44, "Label", "Role");
                    form.AddComponentParameter(45, "Options", Roles);
                    form.AddComponentParameter(46, "Value", role);
                    form.AddComponentParameter(47, "ValueChanged", EventCallback.Factory.Create<string>(this, (string v) => { role = v; }));
                    form.CloseComponent();

                    form.CloseElement();
                }));
                body.AddAttribute(48, "Footer", (RenderFragment)(footer =>
                {
                    footer.OpenComponent<OxButton>(49);
                    footer.AddComponentParameter(50, "Text", "Add");
                    footer.AddComponentParameter(51, "Variant", ButtonVariant.Primary);
                    // Add stays disabled while name is null, PMobile.Valid rejects mobile, or
                    // another action is running. This is what lets InviteAsync use name!.
                    footer.AddComponentParameter(52, "Disabled", name == null || !PMobile.Valid(mobile) || Working);
                    footer.AddComponentParameter(53, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, InviteAsync));
                    footer.CloseComponent();
                }));
                body.CloseComponent();
            }

            body.OpenComponent<Busy>(54);
            body.AddComponentParameter(55, "Loading", Loading);
            body.AddComponentParameter(56, "Error", LoadError);
            // A failed load shows the error with a retry that goes through ReloadAsync rather than
            // calling LoadAsync directly.
            body.AddComponentParameter(57, "OnRetry", EventCallback.Factory.Create(this, ReloadAsync));
            body.AddAttribute(58, "ChildContent", (RenderFragment)(list =>
            {
                list.OpenElement(59, "ul");
                list.AddAttribute(60, "class", "pa-list");
                foreach (var s in staff)
                {
                    // A person with no activity row gets null here and their month line is
                    // skipped. If several rows share a UserId, the first one is used.
                    var month = activity.FirstOrDefault(a => a.UserId == s.UserId);

                    list.OpenElement(61, "li");
                    list.AddAttribute(62, "class", "pa-row pa-doc");

                    list.OpenElement(63, "div");
                    list.AddAttribute(64, "class", "pa-row-main");
                    list.OpenElement(65, "strong");
                    list.AddContent(66, s.Name);
                    list.CloseElement();
                    list.AddMarkupContent(67, " ");
                    list.OpenElement(68, "span");
                    list.AddAttribute(69, "class", "small muted");
                    list.AddContent(70, s.RoleName);
                    // Appends " · code" only when a staff code exists, so rows without one show no
                    // stray separator.
                    list.AddContent(71, s.StaffCode == null ? "" : " · " + s.StaffCode);
                    list.AddMarkupContent(72, " · ");
                    list.AddContent(73, PartnerNames.Staff(s.Status));
                    // Example: 2 waiting documents render " · 2 document(s) to check"; 0 adds
                    // nothing.
                    list.AddContent(74, s.DocsWaiting > 0 ? $" · {s.DocsWaiting} document(s) to check" : "");
                    list.CloseElement();
                    if (s.Reason != null)
                    {
                        list.OpenElement(75, "span");
                        list.AddAttribute(76, "class", "small pa-late");
                        list.AddContent(77, s.Reason);
                        list.CloseElement();
                    }
                    if (month is not null)
                    {
                        list.OpenElement(78, "span");
                        list.AddAttribute(79, "class", "small muted");
                        list.AddContent(80, "This month: ");
                        list.AddContent(81, month.Interactions);
                        list.AddMarkupContent(82, " logged · ");
                        list.AddContent(83, month.Visits);
                        list.AddMarkupContent(84, " visits · ");
                        list.AddContent(85, month.Demos);
                        list.AddMarkupContent(86, " demos · ");
                        list.AddContent(87, month.Trials);
                        list.AddMarkupContent(88, " trials · ");
                        list.AddContent(89, month.Wins);
                        list.AddContent(90, " won");
                        // The overdue part appears only when the count is above zero.
                        list.AddContent(91, month.OverdueFollowUps > 0 ? $" · {month.OverdueFollowUps} overdue" : "");
                        list.CloseElement();
                    }
                    list.CloseElement();

                    // The owner's row gets no action buttons at all.
                    if (s.Role != "owner")
                    {
                        list.OpenElement(92, "div");
                        list.AddAttribute(93, "class", "pa-row-actions");
                        // Buttons follow status. Profile or ChangesNeeded shows Send for checks,
                        // Active shows Switch off, SwitchedOff shows Switch on, and every status
                        // except Released shows Release. An active person therefore has Switch off
                        // and Release.
                        if (s.Status is StaffProfileStatus.Profile or StaffProfileStatus.ChangesNeeded)
                        {
                            list.OpenComponent<OxButton>(94);
                            list.AddComponentParameter(95, "Text", "Send for checks");
                            list.AddComponentParameter(96, "Size", ButtonSize.Small);
                            list.AddComponentParameter(97, "Disabled", Working);
                            // Each foreach iteration declares a new s, so every lambda acts on its
                            // own row's ProfileId and not on the last one in the list.
                            list.AddComponentParameter(98, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
                                () => ActAsync(() => Api.SubmitStaffAsync(s.ProfileId), "Sent to Alnotra.")));
                            list.CloseComponent();
                        }
                        if (s.Status == StaffProfileStatus.Active)
                        {
                            list.OpenComponent<OxButton>(99);
                            list.AddComponentParameter(100, "Text", "Switch off");
                            list.AddComponentParameter(101, "Size", ButtonSize.Small);
                            list.AddComponentParameter(102, "Variant", ButtonVariant.Quiet);
                            list.AddComponentParameter(103, "Disabled", Working);
                            list.AddComponentParameter(104, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
                                () => ActAsync(() => Api.SwitchOffAsync(s.ProfileId, null), "Switched off. Their decks are wiped at the next sync.")));
                            list.CloseComponent();
                        }
                        if (s.Status == StaffProfileStatus.SwitchedOff)
                        {
                            list.OpenComponent<OxButton>(105);
                            list.AddComponentParameter(106, "Text", "Switch on");
                            list.AddComponentParameter(107, "Size", ButtonSize.Small);
                            list.AddComponentParameter(108, "Disabled", Working);
                            list.AddComponentParameter(109, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
                                () => ActAsync(() => Api.SwitchOnAsync(s.ProfileId), "Switched on.")));
                            list.CloseComponent();
                        }
                        if (s.Status != StaffProfileStatus.Released)
                        {
                            list.OpenComponent<OxButton>(110);
                            list.AddComponentParameter(111, "Text", "Release");
                            list.AddComponentParameter(112, "Size", ButtonSize.Small);
                            list.AddComponentParameter(113, "Variant", ButtonVariant.Danger);
                            list.AddComponentParameter(114, "Disabled", Working);
                            list.AddComponentParameter(115, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
                                () => ActAsync(() => Api.ReleaseAsync(s.ProfileId), "Released.")));
                            list.CloseComponent();
                        }
                        list.CloseElement();
                    }
                    list.CloseElement();
                }
                list.CloseElement();
                list.AddMarkupContent(116, " ");

                list.OpenComponent<OxSection>(117);
                list.AddComponentParameter(118, "Title", $"Check-ins on {day:d MMM}");
                list.AddComponentParameter(119, "Icon", "pin");
                list.AddComponentParameter(120, "Count", checkins.Count);
                list.AddAttribute(121, "ChildContent", (RenderFragment)(section =>
                {
                    section.OpenElement(122, "div");
                    section.AddAttribute(123, "class", "pa-bar");
                    section.OpenComponent<OxButton>(124);
                    section.AddComponentParameter(125, "Icon", "chevron-left");
                    section.AddComponentParameter(126, "Size", ButtonSize.Small);
                    section.AddComponentParameter(127, "Tooltip", "Day before");
                    section.AddComponentParameter(128, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DayAsync(-1)));
                    section.CloseComponent();
                    section.AddMarkupContent(129, " ");
                    section.OpenComponent<OxButton>(130);
                    section.AddComponentParameter(131, "Icon", "chevron-right");
                    section.AddComponentParameter(132, "Size", ButtonSize.Small);
                    section.AddComponentParameter(133, "Tooltip", "Day after");
                    // Blocks moving past today. Going back has no lower bound.
                    section.AddComponentParameter(134, "Disabled", day >= TodayIst);
                    section.AddComponentParameter(135, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DayAsync(1)));
                    section.CloseComponent();
                    section.CloseElement();

                    // An empty day shows an empty state instead of an empty list.
                    if (checkins.Count == 0)
                    {
                        section.OpenComponent<EmptyState>(136);
                        section.AddComponentParameter(137, "Text", "No visits checked in.");
                        section.AddComponentParameter(138, "Icon", "pin");
                        section.CloseComponent();
                    }
                    else
                    {
                        section.OpenElement(139, "ul");
                        section.AddAttribute(140, "class", "pa-list");
                        foreach (var d in checkins)
                        {
                            section.OpenElement(141, "li");
                            section.AddAttribute(142, "class", "pa-row");
                            section.OpenElement(143, "div");
                            section.AddAttribute(144, "class", "pa-row-main");
                            section.OpenElement(145, "strong");
                            section.AddContent(146, d.Staff);
                            section.CloseElement();
                            section.OpenElement(147, "span");
                            section.AddAttribute(148, "class", "small muted");
                            // A check-in without a business name shows a dash.
                            section.AddContent(149, d.Business ?? "-");
                            section.AddMarkupContent(150, " · ");
                            // Time of day in a 12-hour format with AM/PM, passed through Ist from
                            // the stored UTC value.
                            section.AddContent(151, Ist(d.AtUtc, "h:mm tt"));
                            // Example: an accuracy of 15 renders " · ±15 m". When accuracy is
                            // missing, nothing is added.
                            section.AddContent(152, d.AccuracyMetres is null ? "" : $" · ±{d.AccuracyMetres} m");
                            section.CloseElement();
                            section.CloseElement();
                            section.AddMarkupContent(153, " ");
                            section.OpenComponent<OxButton>(154);
                            section.AddComponentParameter(155, "Icon", "pin");
                            section.AddComponentParameter(156, "Tooltip", "On the map");
                            section.AddComponentParameter(157, "Size", ButtonSize.Small);
                            section.AddComponentParameter(158, "Variant", ButtonVariant.Quiet);
                            section.AddComponentParameter(159, "Href", MapLink(d));
                            // Opens the map in a new browser tab and leaves the page in place.
                            section.AddComponentParameter(160, "Target", "_blank");
                            section.CloseComponent();
                            section.CloseElement();
                        }
                        section.CloseElement();
                    }
                }));
                list.CloseComponent();
            }));
            body.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Shifts the shown day by the given number of days (−1 or +1 from the arrows) and then reloads
    /// only the check-ins, passing no success message. The staff and activity lists stay as they
    /// were.
    /// </summary>
    private async Task DayAsync(int by)
    {
        day = day.AddDays(by);
        // The lambda assigns the result to checkins itself, so the list changes only when the
        // fetch completes.
        await ActAsync(async () => checkins = await Api.CheckInsAsync(day), null, false);
    }

    /// <summary>
    /// Sends the invite and, only when ActAsync returns true, closes the form and clears the
    /// per-person fields.
    /// </summary>
    private async Task InviteAsync()
    {
        // The success text is built from name before the fields are cleared, so it names the
        // person just added.
        if (await ActAsync(() => Api.InviteAsync(name!, isd, mobile, email, role), $"{name} added. They will get a message to sign in."))
        {
            adding = false;
            // Clearing name to null disables Add again until a new name is typed; isd and role are
            // kept.
            name = mobile = email = null;
        }
    }

    /// <summary>
    /// Runs the three fetches one after another. The check-ins use the current value of day, so a
    /// reload keeps the day the user moved to.
    /// </summary>
    protected override async Task LoadAsync()
    {
        staff = await Api.TeamAsync();

        // How the month is going, per person.
        var start = new DateOnly(TodayIst.Year, TodayIst.Month, 1);
        // Activity runs from the first of the current month to today. If today is the 17th, the
        // range is the 1st through the 17th.
        activity = await Api.ActivityAsync(start, TodayIst);

        // Who checked in at which site, on the day shown. Where they were when they said
        // they were there; the accuracy says how close that fix is.
        checkins = await Api.CheckInsAsync(day);
    }

    /// <summary>
    /// Builds a Google Maps search URL from the coordinates. Invariant culture keeps the decimal
    /// point as a dot, so in a culture that writes 12.97 as "12,97" the comma between latitude and
    /// longitude stays unambiguous.
    /// </summary>
    private static string MapLink(CheckIn c) =>
        $"https://www.google.com/maps/search/?api=1&query={c.Latitude.ToString(CultureInfo.InvariantCulture)},{c.Longitude.ToString(CultureInfo.InvariantCulture)}";
}
