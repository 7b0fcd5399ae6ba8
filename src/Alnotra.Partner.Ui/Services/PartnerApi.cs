/*
 * Each method turns a typed call into one gateway call, made up of a dotted operation name and the
 * method's arguments in their declared order, and gets back the gateway's result typed as T. Q
 * forwards with the flag false and C with it true: lookups such as the home tiles, lists, status
 * and deck pages go through Q, and uploads, saves, submits and switches go through C. No state is
 * kept here, so every call goes straight to the gateway.
 */
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Partner.Ui.Services;

/// <summary>Typed partner API on the shared Ops gateway. The server resolves the partner from
/// the authenticated user — no organisation id is ever sent.</summary>
public sealed class PartnerApi(IOpsGateway gw)
{
    /// <summary>
    /// The arguments travel as a params array, so a call with none, such as MeAsync, sends an empty
    /// array rather than null.
    /// </summary>
    Task<T> Q<T>(string name, params object?[] args) => gw.CallAsync<T>(name, false, args);
    /// <summary>
    /// It is the same forwarding as Q but with the flag set; for example AssignAsync(lead, user)
    /// becomes CallAsync&lt;bool&gt;("partner.prospect.assign", true, lead, user).
    /// </summary>
    Task<T> C<T>(string name, params object?[] args) => gw.CallAsync<T>(name, true, args);

    // ── shell ───────────────────────────────────────────────────────
    public Task<PartnerMe> MeAsync() => Q<PartnerMe>("partner.me");
    public Task<PartnerHomeTiles> HomeAsync() => Q<PartnerHomeTiles>("partner.home");

    /// <summary>Non-negotiable: the principal's ONLY way to move a file (vault, R2 direct).</summary>
    public Task<Guid> UploadAsync(string fileName, string? contentType, byte[] bytes) =>
        C<Guid>("partner.file.upload", fileName, contentType, Convert.ToBase64String(bytes));

    // ── onboarding / KYB ────────────────────────────────────────────
    public Task<OnboardingState> OnboardingAsync() => Q<OnboardingState>("partner.onboarding");
    /// <summary>
    /// The whole details object goes as one argument, so its shape on the wire is whatever the
    /// gateway makes of OnboardingDetails.
    /// </summary>
    public Task<bool> SaveDetailsAsync(OnboardingDetails d) => C<bool>("partner.onboarding.details", d);
    /// <summary>
    /// It takes a file id, the Guid that UploadAsync returns, and not bytes; UploadAsync sends
    /// bytes as base64, which grows them by a third (3 bytes become 4 characters, so 300 KB becomes
    /// 400 KB).
    /// </summary>
    public Task<Guid> UploadDocumentAsync(PartnerDocumentType type, Guid fileId, string? number) =>
        C<Guid>("partner.onboarding.upload", type, fileId, number);
    /// <summary>
    /// Bank details go as three bare strings in the fixed order holder, account, ifsc, so swapping
    /// two parameters at a call site is not caught by type.
    /// </summary>
    public Task<bool> SaveBankAsync(string holder, string account, string ifsc) =>
        C<bool>("partner.onboarding.bank", holder, account, ifsc);
    /// <summary>
    /// It takes no arguments; the shown code sends nothing that names what is being submitted.
    /// </summary>
    public Task<bool> SubmitOnboardingAsync() => C<bool>("partner.onboarding.submit");

    // ── my KYB (an employee, while under employer-paid KYB) ─────────
    public Task<StaffOnboarding> StaffMeAsync() => Q<StaffOnboarding>("partner.staff.me");
    public Task<bool> SaveStaffProfileAsync(string? pan, string? address) => C<bool>("partner.staff.profile", pan, address);
    /// <summary>
    /// It has the same type, file id and number shape as UploadDocumentAsync but goes to the staff
    /// operation, so an employee's documents are filed apart from the partner's.
    /// </summary>
    public Task<Guid> UploadStaffDocumentAsync(PartnerDocumentType type, Guid fileId, string? number) =>
        C<Guid>("partner.staff.upload", type, fileId, number);

    // ── team ────────────────────────────────────────────────────────
    public Task<List<PartnerStaffRow>> TeamAsync() => Q<List<PartnerStaffRow>>("partner.team");
    /// <summary>An invitation is a link, never a password. The returned url is what gets shared.</summary>
    public Task<string> InviteAsync(string name, string isd, string mobile, string email, string role) =>
        C<string>("partner.team.invite", name, isd, mobile, email, role);
    public Task<bool> SubmitStaffAsync(Guid profileId) => C<bool>("partner.team.submit", profileId);
    public Task<bool> SwitchOffAsync(Guid profileId, string reason) => C<bool>("partner.team.switchOff", profileId, reason);
    /// <summary>
    /// Unlike the other team actions, it returns the profile's resulting status rather than a bool.
    /// </summary>
    public Task<StaffProfileStatus> SwitchOnAsync(Guid profileId) => C<StaffProfileStatus>("partner.team.switchOn", profileId);
    public Task<bool> ReleaseAsync(Guid profileId) => C<bool>("partner.team.release", profileId);

    // ── activity ────────────────────────────────────────────────────
    public Task<List<StaffActivity>> ActivityAsync(DateOnly from, DateOnly to) =>
        Q<List<StaffActivity>>("partner.team.activity", from, to);
    /// <summary>
    /// It takes a single day, while ActivityAsync takes an inclusive-looking from/to pair; both are
    /// sent as DateOnly values.
    /// </summary>
    public Task<List<CheckIn>> CheckInsAsync(DateOnly day) => Q<List<CheckIn>>("partner.team.checkins", day);

    // ── network — partners below, who brought each in, who earns it ─
    public Task<List<BelowSummary>> NetworkAsync() => Q<List<BelowSummary>>("partner.network");
    public Task<AddableAreas> AreasAsync() => Q<AddableAreas>("partner.network.areas");
    public Task<Guid> AddPartnerAsync(NewNetworkPartner p) => C<Guid>("partner.network.add", p);
    /// <summary>Progress to sponsored — renewal thresholds are milestones, not cliffs.</summary>
    public Task<SponsoredStatus> SponsoredAsync(Guid partnerId) => Q<SponsoredStatus>("partner.network.status", partnerId);
    /// <summary>A proposal for reseller approval, never a self-created claim.</summary>
    public Task<int> ProposeTerritoryAsync(string name, IReadOnlyList<int> cityIds) =>
        C<int>("partner.network.proposeTerritory", name, cityIds);

    // ── prospects ───────────────────────────────────────────────────
    public Task<List<ProspectRow>> ProspectsAsync(CaseStatus? stage = null) =>
        Q<List<ProspectRow>>("partner.prospects", stage);
    /// <summary>
    /// The prospect goes as one input object, and the returned Guid is the kind of id that
    /// AssignAsync, StageAsync and StartTrialAsync take as leadId.
    /// </summary>
    public Task<Guid> AddProspectAsync(ProspectInput p) => C<Guid>("partner.prospect.add", p);
    public Task<bool> AssignAsync(Guid leadId, Guid toUserId) => C<bool>("partner.prospect.assign", leadId, toUserId);
    public Task<bool> StageAsync(Guid leadId, CaseStatus stage, string? note) =>
        C<bool>("partner.prospect.stage", leadId, stage, note);
    public Task<Guid> StartTrialAsync(Guid leadId, string productCode, string planCode) =>
        C<Guid>("partner.prospect.startTrial", leadId, productCode, planCode);

    // ── activity loop — interactions, follow-ups, customers ────────
    public Task<Guid> LogAsync(InteractionInput i) => C<Guid>("partner.interaction.log", i);
    /// <summary>
    /// Both ids are nullable and are forwarded as given, nulls included.
    /// </summary>
    public Task<List<InteractionRow>> TimelineAsync(Guid? leadId, Guid? orgId) =>
        Q<List<InteractionRow>>("partner.timeline", leadId, orgId);
    public Task<List<TodayItem>> TodayAsync() => Q<List<TodayItem>>("partner.today");
    public Task<bool> FollowUpDoneAsync(Guid id) => C<bool>("partner.followup.done", id);
    public Task<List<CustomerCard>> CustomersAsync() => Q<List<CustomerCard>>("partner.customers");

    // ── demos ───────────────────────────────────────────────────────
    public Task<List<DemoRow>> DemosAsync() => Q<List<DemoRow>>("partner.demos");
    public Task<Guid> CreateDemoAsync(NewDemo d) => C<Guid>("partner.demo.create", d);
    public Task<bool> ExtendDemoAsync(Guid id) => C<bool>("partner.demo.extend", id);
    public Task<bool> CloseDemoAsync(Guid id, string? reason) => C<bool>("partner.demo.close", id, reason);
    public Task<bool> HandoverAsync(Guid id, string isd, string mobile, string? name) =>
        C<bool>("partner.demo.handover", id, isd, mobile, name);

    // ── device — every signed-in device, revocable from the portal ──
    public Task<Guid> RegisterDeviceAsync(string key, string name, string platform, string version, bool rooted, bool screenLock) =>
        C<Guid>("partner.device.register", key, name, platform, version, rooted, screenLock);
    public Task<List<DeviceRow>> DevicesAsync() => Q<List<DeviceRow>>("partner.devices");
    public Task<bool> RevokeDeviceAsync(Guid deviceId, string? reason) => C<bool>("partner.device.revoke", deviceId, reason);

    // ── presentation — sold only when seen ──────────────────────────
    public Task<DeckSync> DecksAsync(Guid deviceId) => Q<DeckSync>("partner.decks", deviceId);
    /// <summary>
    /// The lease goes through C while the page fetch below goes through Q, though both carry the
    /// device id and version id.
    /// </summary>
    public Task<DeckKey> LeaseAsync(Guid deviceId, int versionId) =>
        C<DeckKey>("partner.deck.lease", deviceId, versionId);
    /// <summary>
    /// The page number is a short, and the page arrives as a raw byte array.
    /// </summary>
    public Task<byte[]> PageAsync(Guid deviceId, int versionId, short pageNo) =>
        Q<byte[]>("partner.deck.page", deviceId, versionId, pageNo);
    public Task<List<PriceLine>> PricesAsync(short productId) =>
        Q<List<PriceLine>>("partner.deck.prices", productId);
    /// <summary>
    /// FieldOutbox calls this method and LogAsync directly, and when either fails as offline it
    /// queues the input and replays it later through these same two methods.
    /// </summary>
    public Task<Guid> RecordPresentationAsync(PresentationInput p) => C<Guid>("partner.deck.session", p);
    /// <summary>
    /// It takes the Guid of a recorded session and returns the link as a string; the customer name
    /// may be null.
    /// </summary>
    public Task<string> SummaryLinkAsync(Guid sessionId, string? customerName) =>
        C<string>("partner.deck.summaryLink", sessionId, customerName);
}
