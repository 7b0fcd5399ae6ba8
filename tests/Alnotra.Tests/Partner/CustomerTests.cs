/*
 * Renders the customer list and detail, demo and device screens of the partner app in a
 * PartnerRig. Each server operation is answered by a reply set before rendering. Screens are
 * driven as a user would drive them, pressing buttons and filling fields by their visible labels.
 * Each step is checked both in the markup and in the arguments FakeServer recorded for the
 * operation called.
 */
using System.Text.Json;
using Alnotra.Core.Common.Enums;
using Alnotra.Partner.Ui.Pages;
using Alnotra.Partner.Ui.Services;
using Bunit;

namespace Alnotra.Tests.Partner;

// The shell keeps its restart hook and the captured form in statics, so screens render one at a time.
[Collection("Ui")]
public class CustomerTests
{
    [Fact]
    public async Task Customers_filter_to_those_needing_attention_and_one_opens_with_its_history()
    {
        await using var rig = await new PartnerRig().StartAsync();
        // Only the first card is past due, marked Red and carries an attention reason. The second
        // is active with nothing to flag, so the filter below counts one.
        Guid late = Guid.NewGuid(), fine = Guid.NewGuid();
        rig.Server.On("partner.customers", new List<CustomerCard>
        {
            new(late, "C-1", "Green Leaf", "DesiMenus", "Pro", TenantStatus.PastDue, new DateOnly(2026, 3, 1), null, 2500m, 40, "Red", 2, null, "Ravi", ["Payment overdue"]),
            new(fine, "C-2", "Blue Cafe", "DesiMenus", null, TenantStatus.Active, null, null, 0m, 90, "Green", 0, null, null, []),
        });
        rig.Server.On("partner.timeline", new List<InteractionRow>
        {
            new(Guid.NewGuid(), InteractionKind.Call, DateTime.UtcNow, InteractionOutcome.CallBack, "Will pay Friday", null, null, "Ravi", false, 0),
        });

        // Render waits until the loading text is gone, so both cards are in the markup at first.
        var list = rig.Render<Customers>();
        Assert.Contains("Blue Cafe", list.Markup);
        // The button's label carries the count of cards needing attention, one here.
        list.Press("Needs attention (1)");
        // WaitForAssertion retries until the filtered list has re-rendered without the other
        // customer.
        list.WaitForAssertion(() => Assert.DoesNotContain("Blue Cafe", list.Markup));
        Assert.Contains("Payment overdue", list.Markup);

        // The detail shows the amount and the seller from the customers reply, and the history
        // from the timeline reply.
        var detail = rig.Render<CustomerDetail>(p => p.Add(x => x.OrganisationId, late));
        Assert.Contains("₹2,500", detail.Markup);
        Assert.Contains("Will pay Friday", detail.Markup);
        Assert.Contains("Sold by Ravi.", detail.Markup);
        // The timeline call goes out with a null first argument and the organisation id second.
        var asked = rig.Server.Last("partner.timeline");
        Assert.Equal((JsonValueKind.Null, late), (asked[0].ValueKind, asked[1].GetGuid()));
    }

    [Fact]
    public async Task Demos_are_made_extended_opened_handed_over_and_closed()
    {
        await using var rig = await new PartnerRig().StartAsync();
        var demo = Guid.NewGuid();
        rig.Server.On("partner.demos", new List<DemoRow>
        {
            new(demo, PartnerDemoKind.Prospect, "DesiMenus", "Green Leaf", "Ravi", PartnerDemoStatus.Active, DateTime.UtcNow.AddDays(2),
                2, true, Guid.NewGuid(), Guid.NewGuid(), "https://demo.example/greenleaf"),
        });
        rig.Server.On("partner.demo.create", Guid.NewGuid());
        // Each later demo action only needs a true answer.
        foreach (var op in new[] { "partner.demo.extend", "partner.demo.handover", "partner.demo.close" }) rig.Server.On(op, true);

        var cut = rig.Render<Demos>();
        Assert.Contains("2 day(s) left", cut.Markup);
        cut.Press("Showroom demo");
        // A select takes the option's position; position 1 is expected to send the product code
        // DM.
        cut.Fill("Product", "1");
        cut.Fill("Name shown in the demo", "Sample Cafe");
        cut.Press("Make it");
        cut.WaitForAssertion(() => Assert.Contains("Demo made.", cut.Markup));
        // The create call's single argument is an object carrying the kind, product code and
        // business name.
        var made = rig.Server.Last("partner.demo.create")[0];
        Assert.Equal(("Showroom", "DM", "Sample Cafe"), (made.GetProperty("kind").GetString(), made.GetProperty("productCode").GetString(), made.GetProperty("businessName").GetString()));

        cut.Press("A few more days");
        cut.WaitForAssertion(() => Assert.Contains("Extended.", cut.Markup));
        cut.Press("Open the demo");
        // Opening goes through the platform, which records the URL; Single proves exactly one page
        // was opened.
        Assert.Equal("https://demo.example/greenleaf", Assert.Single(rig.Platform.Opened));

        cut.Press("Hand it to the owner");
        cut.Fill("Owner's name", "Ravi Shah");
        cut.Fill("Owner's mobile", "9000000003");
        cut.Press("Send the code");
        cut.WaitForAssertion(() => Assert.Contains("Code sent.", cut.Markup));
        // The handover arguments are, in order, the demo id, the +91 prefix, the mobile and the
        // owner's name.
        Assert.Equal($"{demo}|+91|9000000003|Ravi Shah", string.Join('|', rig.Server.Last("partner.demo.handover").EnumerateArray()));

        cut.Press("Close");
        cut.WaitForAssertion(() => Assert.Contains("Closed.", cut.Markup));
        Assert.Equal(demo, rig.Server.Last("partner.demo.close")[0].GetGuid());
    }

    [Fact]
    public async Task A_device_registers_is_listed_with_its_owner_and_is_revoked()
    {
        await using var rig = await new PartnerRig().StartAsync();
        Guid device = Guid.NewGuid(), user = Guid.NewGuid();
        rig.Server.On("partner.device.register", device);
        rig.Server.On("partner.devices", new List<DeviceRow> { new(device, user, "Test phone", "Android", "1.0", DateTime.UtcNow, null, null) });
        rig.Server.On("partner.team", new List<PartnerStaffRow>
        {
            new(Guid.NewGuid(), user, "Ravi", "9123456781", "agent", "Sales executive", StaffProfileStatus.Active, "GL-02", null, null, 0),
        });
        rig.Server.On("partner.device.revoke", true);

        // Registering returns the device id the server answered with.
        Assert.Equal(device, await rig.Get<DeckVault>().RegisterAsync());
        // The register arguments come from TestDevice in this order: key, name, platform, version,
        // LooksRooted and HasScreenLock. The two checks print as False and True.
        Assert.Equal("device-key-1|Test phone|Android|1.0|False|True", string.Join('|', rig.Server.Last("partner.device.register").EnumerateArray()));

        var cut = rig.Render<Devices>();
        // The device row carries no name, so the name shown comes from the team reply, which
        // shares the row's user id.
        Assert.Contains("Ravi", cut.Markup);
        cut.Press("Remove");
        cut.WaitForAssertion(() => Assert.Contains("Removed. Its decks are wiped.", cut.Markup));
        // Revoking sends the device id and a fixed reason.
        Assert.Equal($"{device}|Removed by the firm", string.Join('|', rig.Server.Last("partner.device.revoke").EnumerateArray()));
    }
}
