/*
 * Lists the devices registered to the signed-in partner and lets the firm remove any device that
 * is still active. LoadAsync fetches the device rows. Only when Me.RunsTeam is set does it also
 * fetch the staff list, which it turns into a user-id-to-name map. BuildRenderTree draws either an
 * empty state or one row per device inside the Busy wrapper, which receives the Loading, LoadError
 * and retry state. A removal runs through ActAsync with RevokeDeviceAsync, and every Remove button
 * is disabled while Working is set.
 */
namespace Alnotra.Partner.Ui.Pages;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Alnotra.Partner.Ui.Services;
using Alnotra.Ui.Components;
using Alnotra.Ui.Components.Kit;

/// <summary>What is registered on the team: a lost phone is removed here.</summary>
[Route("/devices")]
public class Devices : PartnerPage
{
    /// <summary>
    /// Rows as DevicesAsync returned them and in that order; the list starts empty, so a render
    /// before LoadAsync finishes still has a list to count.
    /// </summary>
    private List<DeviceRow> rows = [];
    /// <summary>
    /// Maps a staff user id to a display name. It stays empty for someone who does not run the
    /// team, and the owner text on each row is then blank.
    /// </summary>
    private Dictionary<Guid, string> team = [];

    protected override async Task LoadAsync()
    {
        this.rows = await this.Api.DevicesAsync();
        if (this.Me.RunsTeam)
        {
            List<PartnerStaffRow> staff = await this.Api.TeamAsync();
            // Grouping by UserId before ToDictionary keeps the first name for a user listed twice,
            // where a plain ToDictionary would throw on the duplicate key. Example: two rows for
            // one id, named A then B, give one entry, A.
            this.team = staff.GroupBy(s => s.UserId)
                             .ToDictionary(g => g.Key, g => g.First().Name);
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<OxPage>(0);
        __builder.AddComponentParameter(1, "Title", "Devices");
        __builder.AddComponentParameter(2, "Icon", "lock");
        __builder.AddComponentParameter(3, "SubTitle", "Where your firm's sales decks are kept");
        __builder.AddAttribute(4, "ChildContent", (RenderFragment)(__builder2 =>
        {
            __builder2.OpenComponent<Components.Notices>(5);
            __builder2.AddComponentParameter(6, "Problem", this.Problem);
            __builder2.AddComponentParameter(7, "Notice", this.Notice);
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(8, "\n    ");
            __builder2.OpenComponent<Components.Busy>(9);
            __builder2.AddComponentParameter(10, "Loading", this.Loading);
            __builder2.AddComponentParameter(11, "Error", this.LoadError);
            __builder2.AddComponentParameter(12, "OnRetry", EventCallback.Factory.Create(this, this.ReloadAsync));
            __builder2.AddAttribute(13, "ChildContent", (RenderFragment)(__builder3 =>
            {
                // With zero rows the empty state is shown instead of an empty list element.
                if (this.rows.Count == 0)
                {
                    __builder3.OpenComponent<EmptyState>(14);
                    __builder3.AddComponentParameter(15, "Text", "No devices yet.");
                    __builder3.AddComponentParameter(16, "Icon", "lock");
                    __builder3.CloseComponent();
                }
                else
                {
                    __builder3.OpenElement(17, "ul");
                    __builder3.AddAttribute(18, "class", "pa-list");
                    // Every iteration reuses sequence numbers 19 to 47, because Blazor needs them
                    // fixed per source position; with no keys, rows are diffed by position rather
                    // than by device.
                    foreach (DeviceRow d in this.rows)
                    {
                        __builder3.OpenElement(19, "li");
                        __builder3.AddAttribute(20, "class", "pa-row");
                        __builder3.OpenElement(21, "div");
                        __builder3.AddAttribute(22, "class", "pa-row-main");
                        __builder3.OpenElement(23, "strong");
                        // A null name falls back to the word Device. Platform and AppVersion are
                        // added as they come, so a missing one leaves only its separating space.
                        __builder3.AddContent(24, d.Name ?? "Device");
                        __builder3.AddContent(25, " ");
                        __builder3.OpenElement(26, "span");
                        __builder3.AddAttribute(27, "class", "small muted");
                        __builder3.AddContent(28, d.Platform);
                        __builder3.AddContent(29, " ");
                        __builder3.AddContent(30, d.AppVersion);
                        __builder3.CloseElement();
                        __builder3.CloseElement();
                        __builder3.AddMarkupContent(31, "\n                            ");
                        __builder3.OpenElement(32, "span");
                        __builder3.AddAttribute(33, "class", "small muted");
                        // A device whose user is not in the map, or every device when the team was
                        // not loaded, shows an empty owner before the last-seen time.
                        __builder3.AddContent(34, this.team.GetValueOrDefault(d.UserId) ?? "");
                        __builder3.AddMarkupContent(35, " · last seen ");
                        __builder3.AddContent(36, Ist(d.LastSeenAtUtc, "d MMM, h:mm tt"));
                        __builder3.CloseElement();
                        // A revoked device shows its removal date and, when there is one, the
                        // reason after a middle dot; a null reason adds an empty string.
                        if (d.RevokedAtUtc is not null)
                        {
                            __builder3.OpenElement(37, "span");
                            __builder3.AddAttribute(38, "class", "small pa-late");
                            __builder3.AddContent(39, "Removed ");
                            __builder3.AddContent(40, Ist(d.RevokedAtUtc, "d MMM"));
                            __builder3.AddContent(41, d.RevokeReason is null ? "" : " · " + d.RevokeReason);
                            __builder3.CloseElement();
                        }
                        __builder3.CloseElement();
                        // Only devices not yet revoked get a Remove button, so a removed device
                        // offers no second revoke here.
                        if (d.RevokedAtUtc is null)
                        {
                            __builder3.OpenComponent<OxButton>(42);
                            __builder3.AddComponentParameter(43, "Text", "Remove");
                            __builder3.AddComponentParameter(44, "Size", ButtonSize.Small);
                            __builder3.AddComponentParameter(45, "Variant", ButtonVariant.Quiet);
                            __builder3.AddComponentParameter(46, "Disabled", this.Working);
                            // The lambda captures the foreach variable d, which C# makes fresh on
                            // each iteration, so each button revokes its own device id with the
                            // fixed reason text.
                            __builder3.AddComponentParameter(47, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => this.ActAsync(() => this.Api.RevokeDeviceAsync(d.Id, "Removed by the firm"), "Removed. Its decks are wiped.", true)));
                            __builder3.CloseComponent();
                        }
                        __builder3.CloseElement();
                    }
                    __builder3.CloseElement();
                }
            }
            ));
            __builder2.CloseComponent();
        }
        ));
        __builder.CloseComponent();
    }
}
