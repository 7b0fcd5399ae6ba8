/*
 * Drives the partner sales screens through a rig whose server answers named operations with canned
 * replies and records the arguments each one received. The tests cover the home tiles and today's
 * list, the prospect list filtered by stage, adding a prospect, the actions on one prospect, and
 * logging an interaction both online and offline through the phone's outbox. Each test builds its
 * own rig with await using and registers replies with On before rendering. It then reads back what
 * was sent as JSON elements, by position or by property name.
 */
using System.Text.Json;
using Alnotra.Core.Common.Enums;
using Alnotra.Ops.Ui.Shell;
using Alnotra.Partner.Ui.Pages;
using Alnotra.Partner.Ui.Services;
using Bunit;

namespace Alnotra.Tests.Partner;

// The shell keeps its restart hook and the captured form in statics, so screens render one at a time.
[Collection("Ui")]
public class SellingTests
{
    /// <summary>
    /// Fixed contact fields and a date twenty days ahead; only the id, business name and stage
    /// vary. The mobile 9876543210 is the one the WhatsApp check later expects to see dialled.
    /// </summary>
    static ProspectRow Row(Guid id, string business, CaseStatus stage) =>
        new(id, "T-1", business, "Ravi", "9876543210", stage, "Asha Rao", null, DateTime.UtcNow.AddDays(20), null);

    [Fact]
    public async Task The_app_opens_on_home_with_tiles_and_today_and_a_follow_up_is_marked_done()
    {
        // The rig is not started here; this test renders the whole OpsRoot shell through the bUnit
        // context, and the session is checked only after that shell has rendered.
        await using var rig = new PartnerRig();
        var followUp = Guid.NewGuid();
        // One follow-up due an hour ago. Its last Guid is the id the Done button must send, and
        // the other Guid must not be the one sent.
        var today = new List<TodayItem> { new("Follow-up", "Call Green Leaf", "Send prices", DateTime.UtcNow.AddHours(-1), Guid.NewGuid(), null, null, followUp) };
        rig.Server.On("partner.home", new PartnerHomeTiles(4, 2, 1, 9, 12500m, 3000m, 1, 3));
        // ToList hands out a copy on every fetch, so the list the page holds is never the one the
        // done handler clears.
        rig.Server.On("partner.today", _ => today.ToList());
        // Clearing the shared list makes the fetch after Done come back empty, which is what lets
        // the empty-day text appear.
        rig.Server.On("partner.followup.done", _ => { today.Clear(); return true; });

        var root = rig.Ctx.Render<OpsRoot>();
        // The longer timeout covers the shell's start-up before the today list can appear.
        root.WaitForAssertion(() => Assert.Contains("Call Green Leaf", root.Markup), TimeSpan.FromSeconds(5));
        // The 12500m amount in the tiles must be shown with the rupee sign and grouping, as
        // ₹12,500.
        Assert.Contains("₹12,500", root.Markup);
        Assert.Contains("href=\"/network\"", root.Markup);
        Assert.Equal("Asha Rao", rig.Get<PartnerSession>().Me.Person);

        root.Press("Done");
        root.WaitForAssertion(() => Assert.Contains("Nothing due today.", root.Markup));
        // The first argument of the last done call must be the follow-up's own id.
        Assert.Equal(followUp, rig.Server.Last("partner.followup.done")[0].GetGuid());
    }

    [Fact]
    public async Task Prospects_list_by_stage_and_an_added_one_opens()
    {
        await using var rig = await new PartnerRig().StartAsync();
        var added = Guid.NewGuid();
        // A null first argument is the unfiltered request and returns an open row and a won row;
        // any stage filter returns only the won row. The page must hide won rows on its first
        // view, and pressing Won must send the stage as the string "Won".
        rig.Server.On("partner.prospects", a => a[0].ValueKind == JsonValueKind.Null
            ? new List<ProspectRow> { Row(Guid.NewGuid(), "Open one", CaseStatus.New), Row(Guid.NewGuid(), "Won one", CaseStatus.Won) }
            : [Row(Guid.NewGuid(), "Won one", CaseStatus.Won)]);
        rig.Server.On("partner.prospect.add", added);

        var cut = rig.Render<Prospects>();
        Assert.Contains("Open one", cut.Markup);
        Assert.DoesNotContain("Won one", cut.Markup);
        cut.Press("Won");
        cut.WaitForAssertion(() => Assert.Contains("Won one", cut.Markup));
        Assert.Equal("Won", rig.Server.Last("partner.prospects")[0].GetString());

        cut.Press("Add prospect");
        cut.Fill("Business name", "Green Leaf Café");
        // The select is filled with an option value; option 1 must reach the server as
        // "restaurant".
        cut.Fill("Kind of business", "1");
        // The spaced number must arrive with the space removed, as 9876543210.
        cut.Fill("Mobile", "98765 43210");
        cut.Press("Save");
        // After saving, the page navigates to the new prospect, using the id the add operation
        // returned.
        cut.WaitForAssertion(() => Assert.EndsWith($"/prospects/{added}", rig.Url));
        var p = rig.Server.Last("partner.prospect.add")[0];
        Assert.Equal("Green Leaf Café", p.GetProperty("businessName").GetString());
        Assert.Equal("restaurant", p.GetProperty("businessType").GetString());
        Assert.Equal("9876543210", p.GetProperty("mobile").GetString());
    }

    [Fact]
    public async Task A_prospect_is_marked_lost_given_a_demo_and_a_trial_handed_to_a_teammate_and_shows_its_history()
    {
        await using var rig = await new PartnerRig().StartAsync();
        var lead = Guid.NewGuid();
        var ravi = Guid.NewGuid();
        rig.Server.On("partner.prospects", new List<ProspectRow> { Row(lead, "Green Leaf", CaseStatus.New) });
        rig.Server.On("partner.timeline", new List<InteractionRow>
        {
            new(Guid.NewGuid(), InteractionKind.Visit, DateTime.UtcNow, InteractionOutcome.CallBack, "Asked for prices", null, null, "Asha Rao", true, 0),
        });
        rig.Server.On("partner.team", new List<PartnerStaffRow>
        {
            new(Guid.NewGuid(), ravi, "Ravi", "9123456789", "agent", "Sales executive", StaffProfileStatus.Active, "GL-02", null, null, 0),
            new(Guid.NewGuid(), Guid.NewGuid(), "Off", "9123456780", "agent", "Sales executive", StaffProfileStatus.SwitchedOff, null, null, null, 0),
        });
        // Stage and assign reply true; demo and trial reply with a new id.
        foreach (var op in new[] { "partner.prospect.stage", "partner.prospect.assign" }) rig.Server.On(op, true);
        foreach (var op in new[] { "partner.demo.create", "partner.prospect.startTrial" }) rig.Server.On(op, Guid.NewGuid());

        // Rendering the detail page fetches this lead's timeline, so the earlier visit note shows
        // without any press.
        var cut = rig.Render<ProspectDetail>(p => p.Add(x => x.LeadId, lead));
        Assert.Contains("Asked for prices", cut.Markup);
        Assert.Equal(lead, rig.Server.Last("partner.timeline")[0].GetGuid());

        cut.Press("Mark lost");
        cut.Fill("Why", "Too dear");
        // The form repeats the opener's label, so the confirming press names last: true.
        cut.Press("Mark lost", last: true);
        cut.WaitForAssertion(() => Assert.Contains("Marked lost.", cut.Markup));
        // Skip(1) drops the first argument, so only the stage and the reason typed under Why are
        // compared: "Lost|Too dear".
        Assert.Equal("Lost|Too dear", string.Join('|', rig.Server.Last("partner.prospect.stage").EnumerateArray().Skip(1).Select(e => e.GetString())));

        cut.Press("Demo");
        // Product option 0 must produce kind Prospect, product code HS and this lead's id.
        cut.Fill("Product", "0");
        cut.Press("Make the demo");
        cut.WaitForAssertion(() => Assert.Contains("Demo made.", cut.Markup));
        var demo = rig.Server.Last("partner.demo.create")[0];
        Assert.Equal(("Prospect", "HS", lead), (demo.GetProperty("kind").GetString(), demo.GetProperty("productCode").GetString(), demo.GetProperty("leadCaseId").GetGuid()));

        cut.Press("Start trial");
        // The optional plan code goes as the third argument, after the lead id and HS.
        cut.Fill("Plan code (optional)", "STD");
        cut.Press("Start the trial");
        cut.WaitForAssertion(() => Assert.Contains("Trial started.", cut.Markup));
        Assert.Equal($"{lead}|HS|STD", string.Join('|', rig.Server.Last("partner.prospect.startTrial").EnumerateArray().Select(e => e.GetString())));

        cut.Press("Give to…");
        // Waits for the team to fill the Salesperson select. Option 0 must then send Ravi's second
        // Guid, not the staff row's first one, as the second argument of assign.
        cut.WaitForAssertion(() => Assert.Equal(2, cut.FindAll("select option").Count));
        cut.Fill("Salesperson", "0");
        cut.Press("Give");
        cut.WaitForAssertion(() => Assert.Contains("Given.", cut.Markup));
        Assert.Equal(ravi, rig.Server.Last("partner.prospect.assign")[1].GetGuid());

        cut.Press("WhatsApp");
        // WhatsApp goes to the device, not the server; what was dialled must include wa:, the
        // row's mobile and a colon.
        Assert.Contains("wa:9876543210:", rig.Device.Dialled);
    }

    [Fact]
    public async Task An_interaction_logged_on_a_prospect_is_saved_or_offline_waits_on_the_phone_and_goes_when_back()
    {
        await using var rig = await new PartnerRig().StartAsync();
        var lead = Guid.NewGuid();
        rig.Server.On("partner.prospects", new List<ProspectRow> { Row(lead, "Green Leaf", CaseStatus.New) });
        rig.Server.On("partner.timeline", new List<InteractionRow>());
        rig.Server.On("partner.interaction.log", Guid.NewGuid());
        // The outbox comes from the rig's services, so Waiting counts what the page queued.
        var outbox = rig.Get<FieldOutbox>();

        // The page reloads after each save; the form and what it says stay on screen. A second tap
        // while the visit's location is read starts nothing.
        var cut = rig.Render<ProspectDetail>(p => p.Add(x => x.LeadId, lead));
        // A pending location read holds the first save open, so the second press lands while it
        // waits. Releasing it with the device's fix must still produce one log call only.
        rig.Device.Locating = new();
        cut.Press("Save");
        cut.Press("Save");
        rig.Device.Locating.SetResult(rig.Device.Fix);
        cut.WaitForAssertion(() => Assert.Contains("Saved.", cut.Markup));
        Assert.Single(rig.Server.Args("partner.interaction.log"));
        // Two timeline fetches: the first render and the reload after the single save.
        Assert.Equal(2, rig.Server.Args("partner.timeline").Length);
        // Clearing recorded calls lets the offline part show that nothing reached the server.
        rig.Server.Calls.Clear();

        // Offline, the save is queued on the phone; the page says so with exactly one alert and
        // the server sees no log call.
        rig.Server.Offline = true;
        cut.Press("Interested");
        cut.Fill("What was discussed", "Wants a demo on Monday");
        cut.Press("Save");
        cut.WaitForAssertion(() => Assert.Contains("Saved on the phone", cut.Markup));
        Assert.Single(cut.FindAll("[role=alert]"));
        Assert.Equal(1, outbox.Waiting);
        Assert.Empty(rig.Server.Args("partner.interaction.log"));

        rig.Server.Offline = false;
        // Flushing back online sends the queued entry and empties the outbox. The sent body keeps
        // the lead, the Visit kind, the typed notes and a latitude of 12.97.
        await outbox.FlushAsync();
        Assert.Equal(0, outbox.Waiting);
        var sent = rig.Server.Last("partner.interaction.log")[0];
        Assert.Equal(lead, sent.GetProperty("leadCaseId").GetGuid());
        Assert.Equal("Visit", sent.GetProperty("kind").GetString());
        Assert.Equal("Wants a demo on Monday", sent.GetProperty("notes").GetString());
        Assert.Equal(12.97m, sent.GetProperty("latitude").GetDecimal());
    }
}
