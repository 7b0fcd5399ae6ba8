/*
 * Walks the firm-side screens of the partner app: a pre-onboarded owner's onboarding, a staff
 * member's own profile, the team page and the network of partners below. Each test starts a
 * PartnerRig, sometimes altering the signed-in partner through a with copy of Owner. It sets the
 * replies the screen will call for, then presses buttons and fills fields by label. Sent arguments
 * are checked either as pipe-joined strings from Joined or by reading properties of a single
 * object argument.
 */
using System.Text.Json;
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Data.Entities;
using Alnotra.Partner.Ui.Pages;
using Alnotra.Partner.Ui.Services;
using Bunit;

namespace Alnotra.Tests.Partner;

// The shell keeps its restart hook and the captured form in statics, so screens render one at a time.
[Collection("Ui")]
public class FirmTests
{
    /// <summary>
    /// JsonElement.ToString gives an empty string for a JSON null, so nulls are spelled out to tell
    /// them from empty strings. Strings come out raw and booleans as True or False.
    /// </summary>
    static string Joined(JsonElement args) => string.Join('|', args.EnumerateArray().Select(e => e.ValueKind == JsonValueKind.Null ? "null" : e.ToString()));

    [Fact]
    public async Task Onboarding_saves_the_details_uploads_a_document_saves_the_bank_and_is_sent()
    {
        // The signed-in partner is the default owner with only two fields changed: marked as
        // onboarding and pre-onboarded.
        await using var rig = await new PartnerRig(PartnerRig.Owner with { Onboarding = true, Status = PartnerStatus.PreOnboarded }).StartAsync();
        var file = Guid.NewGuid();
        // The state asks for changes: a required PAN document was rejected, while the GST
        // certificate is already verified.
        rig.Server.On("partner.onboarding", new OnboardingState(Guid.NewGuid(), "P-100", "Green Leaf Sales", PartnerLevel.Local,
            PartnerStatus.ActionRequired, "The PAN photo is blurred.", "Pune", "Blue Sky", false,
            [
                new OnboardingDoc(PartnerDocumentType.Pan, "PAN card", true, PartnerDocumentStatus.Rejected, "Blurred", null, null),
                new OnboardingDoc(PartnerDocumentType.GstCertificate, "GST certificate", false, PartnerDocumentStatus.Verified, null, Guid.NewGuid(), "27ABCDE1234F1Z5"),
            ],
            false, false, false, true, "Upload a clear PAN."));
        // The upload returns this id, which the document call must then carry.
        rig.Server.On("partner.file.upload", file);
        rig.Server.On("partner.onboarding.upload", Guid.NewGuid());
        // The remaining onboarding steps only need a true answer.
        foreach (var op in new[] { "partner.onboarding.details", "partner.onboarding.bank", "partner.onboarding.submit" }) rig.Server.On(op, true);

        var cut = rig.Render<Onboarding>();
        Assert.Contains("Alnotra needs some changes", cut.Markup);
        Assert.Contains("Added by Blue Sky", cut.Markup);
        cut.Fill("PAN of the firm or proprietor", "ABCDE1234F");
        cut.Fill("Contact person", "Asha Rao");
        cut.Fill("Email", "asha@greenleaf.example");
        cut.Press("Save details");
        cut.WaitForAssertion(() => Assert.Contains("Details saved.", cut.Markup));
        var details = rig.Server.Last("partner.onboarding.details")[0];
        // The firm name was not typed; it comes back from the onboarding state, while the PAN is
        // the value filled in.
        Assert.Equal(("Green Leaf Sales", "ABCDE1234F"), (details.GetProperty("firmName").GetString(), details.GetProperty("pan").GetString()));

        // The document number box has no label, so it is found by its placeholder.
        cut.Find("input[placeholder='PAN number']").Change("ABCDE1234F");
        // Picking a file returns TestDevice.File, so its name, type and bytes are what the upload
        // sends.
        cut.Press("Pick a file");
        cut.WaitForAssertion(() => Assert.Contains("Uploaded.", cut.Markup));
        // The file upload sends the name, the type and the bytes as Base64. The returned id is
        // then attached to the PAN document along with its number.
        Assert.Equal("pan.jpg|image/jpeg|" + Convert.ToBase64String(rig.Device.File.Bytes), Joined(rig.Server.Last("partner.file.upload")));
        Assert.Equal($"Pan|{file}|ABCDE1234F", Joined(rig.Server.Last("partner.onboarding.upload")));

        cut.Fill("Account holder's name", "Green Leaf Sales");
        cut.Fill("Account number", "123456789012");
        cut.Fill("IFSC", "SBIN0001234");
        cut.Press("Save bank account");
        cut.WaitForAssertion(() => Assert.Contains("Bank account saved.", cut.Markup));
        // The bank details go out in this order: holder, account number, IFSC.
        Assert.Equal("Green Leaf Sales|123456789012|SBIN0001234", Joined(rig.Server.Last("partner.onboarding.bank")));

        cut.Press("Send to Alnotra for checks");
        // The first partner.me call came from StartAsync. A second one, after sending, is what the
        // test waits on as the sign the submit finished and the partner was read again.
        cut.WaitForAssertion(() => Assert.Equal(2, rig.Server.Args("partner.me").Length));
        Assert.Single(rig.Server.Args("partner.onboarding.submit"));
    }

    [Fact]
    public async Task A_staff_member_saves_their_profile_and_photographs_a_document()
    {
        // The signed-in partner is a staff member whose profile needs changes.
        await using var rig = await new PartnerRig(PartnerRig.Owner with { Role = "agent", StaffStatus = StaffProfileStatus.ChangesNeeded }).StartAsync();
        var file = Guid.NewGuid();
        rig.Server.On("partner.staff.me", new StaffOnboarding(Guid.NewGuid(), "Green Leaf Sales", "agent", StaffProfileStatus.ChangesNeeded,
            null, "The PAN photo is blurred.",
            [new OnboardingDoc(PartnerDocumentType.Pan, "PAN card", true, PartnerDocumentStatus.Rejected, "Blurred", null, null)],
            false, false, false, "Upload a clear PAN."));
        rig.Server.On("partner.staff.profile", true);
        rig.Server.On("partner.file.upload", file);
        // The document call receives the file id from the upload above.
        rig.Server.On("partner.staff.upload", Guid.NewGuid());

        var cut = rig.Render<MyProfile>();
        Assert.Contains("Changes needed", cut.Markup);
        Assert.Contains("The PAN photo is blurred.", cut.Markup);
        cut.Fill("PAN", "ABCDE1234F");
        cut.Fill("Home address", "12 MG Road, Pune");
        cut.Press("Save");
        cut.WaitForAssertion(() => Assert.Contains("Saved.", cut.Markup));
        Assert.Equal("ABCDE1234F|12 MG Road, Pune", Joined(rig.Server.Last("partner.staff.profile")));

        // Photographing takes TestDevice.File through TakePhotoAsync.
        cut.Press("Photograph it");
        cut.WaitForAssertion(() => Assert.Contains("Uploaded.", cut.Markup));
        // No document number was typed, so the third argument is null.
        Assert.Equal($"Pan|{file}|null", Joined(rig.Server.Last("partner.staff.upload")));
    }

    [Fact]
    public async Task The_team_is_invited_sent_for_checks_switched_off_and_on_released_and_supervised()
    {
        await using var rig = await new PartnerRig().StartAsync();
        Guid newcomer = Guid.NewGuid(), active = Guid.NewGuid(), off = Guid.NewGuid(), activeUser = Guid.NewGuid();
        // Four rows: the owner; a newcomer still at Profile with two documents waiting; an active
        // member with a recent time; and a switched-off one.
        rig.Server.On("partner.team", new List<PartnerStaffRow>
        {
            new(Guid.NewGuid(), Guid.NewGuid(), "Asha Rao", "9876543210", "owner", "Owner", StaffProfileStatus.Active, "GL-01", null, null, 0),
            new(newcomer, Guid.NewGuid(), "Meena", "9123456780", "agent", "Sales executive", StaffProfileStatus.Profile, null, null, null, 2),
            new(active, activeUser, "Ravi", "9123456781", "agent", "Sales executive", StaffProfileStatus.Active, "GL-02", null, DateTime.UtcNow, 0),
            new(off, Guid.NewGuid(), "Kiran", "9123456782", "agent", "Sales executive", StaffProfileStatus.SwitchedOff, "GL-03", "On leave", null, 0),
        });
        // The activity row's first two counts show as the month's logged items and visits.
        rig.Server.On("partner.team.activity", new List<StaffActivity> { new(activeUser, "Ravi", 14, 6, 3, 2, 1, 2) });
        // Check-ins come back only for the date this expression gives: the current time plus 330
        // minutes, formatted yyyy-MM-dd. Any other date gets an empty list, which the Day before
        // press relies on.
        rig.Server.On("partner.team.checkins", a => a[0].GetString() == DateOnly.FromDateTime(DateTime.UtcNow.AddMinutes(330)).ToString("yyyy-MM-dd")
            ? new List<CheckIn> { new(Guid.NewGuid(), "Ravi", "Green Leaf", DateTime.UtcNow, 12.97m, 77.59m, 20) }
            : []);
        rig.Server.On("partner.team.invite", "https://alnotra.example/join/abc");
        rig.Server.On("partner.team.switchOn", StaffProfileStatus.Active);
        foreach (var op in new[] { "partner.team.submit", "partner.team.switchOff", "partner.team.release" }) rig.Server.On(op, true);

        var cut = rig.Render<Alnotra.Partner.Ui.Pages.Team>();
        Assert.Contains("This month: 14 logged · 6 visits", cut.Markup);
        // The newcomer's count of 2 shows as documents to check.
        Assert.Contains("2 document(s) to check", cut.Markup);
        // The check-in's coordinates appear in a map query.
        Assert.Contains("query=12.97,77.59", cut.Markup);
        // Every member but the owner has a Release button.
        Assert.Equal(3, cut.FindAll("button").Count(b => b.TextContent.Trim() == "Release"));

        cut.Press("Add a person");
        cut.Fill("Full name", "Sunil");
        cut.Fill("Mobile", "9000000001");
        // Role position 3 is sent as manager.
        cut.Fill("Role", "3");
        cut.Press("Add");
        cut.WaitForAssertion(() => Assert.Contains("Sunil added.", cut.Markup));
        // The invite arguments are the name, the +91 prefix, the mobile, a null and the role.
        Assert.Equal("Sunil|+91|9000000001|null|manager", Joined(rig.Server.Last("partner.team.invite")));

        // Each press is waited on before the next, so each call has gone out before the next
        // button is looked up.
        cut.Press("Send for checks");
        cut.WaitForAssertion(() => Assert.Single(rig.Server.Args("partner.team.submit")));
        // Press picks the first matching button, so Switch off lands on the active member and
        // Switch on on the switched-off one. Release with last picks the final row, which is the
        // switched-off member.
        cut.Press("Switch off");
        cut.WaitForAssertion(() => Assert.Single(rig.Server.Args("partner.team.switchOff")));
        cut.Press("Switch on");
        cut.WaitForAssertion(() => Assert.Single(rig.Server.Args("partner.team.switchOn")));
        cut.Press("Release", last: true);
        cut.WaitForAssertion(() => Assert.Single(rig.Server.Args("partner.team.release")));
        Assert.Equal(newcomer, rig.Server.Last("partner.team.submit")[0].GetGuid());
        // Switching off sends the member id and a null.
        Assert.Equal($"{active}|null", Joined(rig.Server.Last("partner.team.switchOff")));
        Assert.Equal(off, rig.Server.Last("partner.team.switchOn")[0].GetGuid());
        Assert.Equal(off, rig.Server.Last("partner.team.release")[0].GetGuid());

        // The earlier date gets the empty check-in reply.
        cut.Press("Day before");
        cut.WaitForAssertion(() => Assert.Contains("No visits checked in.", cut.Markup));
    }

    [Fact]
    public async Task The_network_shows_partners_below_a_partners_status_and_adds_a_territory_partner()
    {
        await using var rig = await new PartnerRig().StartAsync();
        var below = Guid.NewGuid();
        rig.Server.On("partner.network", new List<BelowSummary> { new(below, "P-200", "Blue Sky", PartnerLevel.Territory, 3, 1, 0, 2, 1) });
        rig.Server.On("partner.network.status", new SponsoredStatus(below, "Blue Sky", PartnerLevel.Territory, PartnerStatus.Submitted, null, "With Alnotra for checks"));
        // There are two areas and one city. After the kind at position 1 is chosen, the area list
        // no longer holds North, so Territory position 0 is South, id 6.
        rig.Server.On("partner.network.areas", new AddableAreas([new(5, "North", true), new(6, "South", false)], [new(11, "Pune", false)]));
        rig.Server.On("partner.network.add", Guid.NewGuid());

        var cut = rig.Render<Network>();
        Assert.Contains("1 renewal(s) at risk", cut.Markup);
        // Clicking a row's main part loads that partner's status.
        cut.Find("button.pa-row-main").Click();
        cut.WaitForAssertion(() => Assert.Contains("Submitted · With Alnotra for checks", cut.Markup));

        cut.Press("Add a partner");
        cut.WaitForAssertion(() => Assert.Contains("Add a partner below you", cut.Markup));
        cut.Fill("Kind", "1");
        Assert.DoesNotContain("North", cut.Markup);
        cut.Fill("Territory", "0");
        cut.Fill("Firm's name", "Sun Traders");
        cut.Fill("Contact person", "Vikram");
        cut.Fill("Mobile", "9000000002");
        cut.Press("Invite");
        cut.WaitForAssertion(() => Assert.Contains("Sun Traders invited.", cut.Markup));
        var added = rig.Server.Last("partner.network.add")[0];
        // The kind at position 1 is sent as level Territory.
        Assert.Equal(("Territory", 6), (added.GetProperty("level").GetString(), added.GetProperty("areaId").GetInt32()));
        // A territory partner gets no city ids; the property is sent as null.
        Assert.Equal(JsonValueKind.Null, added.GetProperty("cityIds").ValueKind);
    }
}
