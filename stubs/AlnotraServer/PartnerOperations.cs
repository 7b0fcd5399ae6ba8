// A stand-in for the Alnotra server, for development only; not the product.
extern alias alnotra;
using System.Security.Cryptography;
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Common.Validation;
using Alnotra.Partner.Ui.Services;
using alnotra::Alnotra.Core.Data.Entities;

namespace Alnotra.Stubs.AlnotraServer;

/// <summary>
/// The partner.* operations of the partner app's PartnerApi, over <see cref="PartnerState"/>. The
/// server resolves the firm from the signed-in business and the person from the account; each
/// command changes the state and the queries read it back. What Alnotra's own staff would do
/// (checking documents and people, approving firms) is not modelled: what is sent for checks
/// stays with Alnotra.
/// </summary>
public sealed class PartnerOperations(PartnerState state, Registry registry, ILogger<PartnerOperations> log)
{
    const long MaxFileBytes = 10 * 1024 * 1024;

    public void Register(Gateway g)
    {
        g.Query("partner.me", c => Me(Open(c)));
        g.Query("partner.home", c => Home(Open(c)));
        g.Command("partner.file.upload", c => Upload(Open(c), c.Arg<string>(0), c.Arg<string?>(1), c.Arg<string>(2)));

        g.Query("partner.onboarding", c => Onboarding(Open(c)));
        g.Command("partner.onboarding.details", c => SaveDetails(Open(c), c.Arg<OnboardingDetails>(0)));
        g.Command("partner.onboarding.upload", c => UploadFirmDocument(Open(c), c.Arg<PartnerDocumentType>(0), c.Arg<Guid>(1), c.Arg<string?>(2)));
        g.Command("partner.onboarding.bank", c => SaveBank(Open(c), c.Arg<string>(0), c.Arg<string>(1), c.Arg<string>(2)));
        g.Command("partner.onboarding.submit", c => SubmitOnboarding(Open(c)));

        g.Query("partner.staff.me", c => StaffMe(Open(c)));
        g.Command("partner.staff.profile", c => SaveStaffProfile(Open(c), c.Arg<string?>(0), c.Arg<string?>(1)));
        g.Command("partner.staff.upload", c => UploadStaffDocument(Open(c), c.Arg<PartnerDocumentType>(0), c.Arg<Guid>(1), c.Arg<string?>(2)));

        g.Query("partner.team", c => Team(Open(c)));
        g.Command("partner.team.invite", c => Invite(Open(c), c.Arg<string>(0), c.Arg<string>(1), c.Arg<string>(2), c.Arg<string?>(3), c.Arg<string>(4)));
        g.Command("partner.team.submit", c => SubmitStaff(Open(c), c.Arg<Guid>(0)));
        g.Command("partner.team.switchOff", c => SwitchOff(Open(c), c.Arg<Guid>(0), c.Arg<string?>(1)));
        g.Command("partner.team.switchOn", c => SwitchOn(Open(c), c.Arg<Guid>(0)));
        g.Command("partner.team.release", c => Release(Open(c), c.Arg<Guid>(0)));
        g.Query("partner.team.activity", c => Activity(Open(c), c.Arg<DateOnly>(0), c.Arg<DateOnly>(1)));
        g.Query("partner.team.checkins", c => CheckIns(Open(c), c.Arg<DateOnly>(0)));

        g.Query("partner.network", c => Network(Open(c)));
        g.Query("partner.network.areas", c => Areas(Open(c)));
        g.Command("partner.network.add", c => AddPartner(Open(c), c.Arg<NewNetworkPartner>(0)));
        g.Query("partner.network.status", c => Sponsored(Open(c), c.Arg<Guid>(0)));
        g.Command("partner.network.proposeTerritory", c => ProposeTerritory(Open(c), c.Arg<string>(0), c.Arg<List<int>>(1)));

        g.Query("partner.prospects", c => Prospects(Open(c), c.Arg<CaseStatus?>(0)));
        g.Command("partner.prospect.add", c => AddProspect(Open(c), c.Arg<ProspectInput>(0)));
        g.Command("partner.prospect.assign", c => Assign(Open(c), c.Arg<Guid>(0), c.Arg<Guid>(1)));
        g.Command("partner.prospect.stage", c => SetStage(Open(c), c.Arg<Guid>(0), c.Arg<CaseStatus>(1), c.Arg<string?>(2)));
        g.Command("partner.prospect.startTrial", c => StartTrial(Open(c), c.Arg<Guid>(0), c.Arg<string>(1), c.Arg<string?>(2)));

        g.Command("partner.interaction.log", c => Log(Open(c), c.Arg<InteractionInput>(0)));
        g.Query("partner.timeline", c => Timeline(Open(c), c.Arg<Guid?>(0), c.Arg<Guid?>(1)));
        g.Query("partner.today", c => Today(Open(c)));
        g.Command("partner.followup.done", c => FollowUpDone(Open(c), c.Arg<Guid>(0)));
        g.Query("partner.customers", c => Customers(Open(c)));

        g.Query("partner.demos", c => Demos(Open(c)));
        g.Command("partner.demo.create", c => CreateDemo(Open(c), c.Arg<NewDemo>(0)));
        g.Command("partner.demo.extend", c => ExtendDemo(Open(c), c.Arg<Guid>(0)));
        g.Command("partner.demo.close", c => CloseDemo(Open(c), c.Arg<Guid>(0), c.Arg<string?>(1)));
        g.Command("partner.demo.handover", c => Handover(Open(c), c.Arg<Guid>(0), c.Arg<string?>(1), c.Arg<string>(2), c.Arg<string?>(3)));

        g.Command("partner.device.register", c => RegisterDevice(Open(c), c.Arg<string>(0), c.Arg<string>(1), c.Arg<string?>(2), c.Arg<string?>(3), c.Arg<bool>(4), c.Arg<bool>(5)));
        g.Query("partner.devices", c => Devices(Open(c)));
        g.Command("partner.device.revoke", c => RevokeDevice(Open(c), c.Arg<Guid>(0), c.Arg<string?>(1)));

        g.Query("partner.decks", c => Decks(Open(c), c.Arg<Guid>(0)));
        g.Command("partner.deck.lease", c => Lease(Open(c), c.Arg<Guid>(0), c.Arg<int>(1)));
        g.Query("partner.deck.page", c => Page(Open(c), c.Arg<Guid>(0), c.Arg<int>(1), c.Arg<short>(2)));
        g.Query("partner.deck.prices", c => Prices(c.Arg<short>(0)));
        g.Command("partner.deck.session", c => RecordPresentation(Open(c), c.Arg<PresentationInput>(0)));
        g.Command("partner.deck.summaryLink", c => SummaryLink(Open(c), c.Arg<Guid>(0), c.Arg<string?>(1)));
    }

    // ── who is calling ─────────────────────────────────────────────

    /// <summary>The caller's firm and their place in it.</summary>
    sealed record Ctx(Firm Firm, Staff Me, Account Account, string Origin);

    Ctx Open(Call call)
    {
        var firm = state.FirmOf(call.Caller.Tenant.Id)
            ?? throw GatewayProblem.Forbidden($"{call.Caller.Tenant.Name} is not a partner firm.");
        var me = firm.Staff.FirstOrDefault(s => s.AccountId == call.Caller.Account.Id && s.Status != StaffProfileStatus.Released)
            ?? throw GatewayProblem.Forbidden($"You do not work at {firm.Name}.");
        return new Ctx(firm, me, call.Caller.Account, call.Origin);
    }

    static bool IsOwner(Staff s) => s.Role == "owner";
    static bool RunsTeam(Staff s) => s.Role is "owner" or "manager";
    static bool FirmWorking(Firm f) => f.Status is PartnerStatus.Active or PartnerStatus.Complete;
    static bool CanSell(Ctx x) => FirmWorking(x.Firm) && x.Me.Status == StaffProfileStatus.Active && x.Me.Role is "owner" or "manager" or "agent";
    static bool IsOnboarding(Ctx x) => IsOwner(x.Me) && x.Firm.Status is PartnerStatus.Invited or PartnerStatus.PreOnboarded or PartnerStatus.ActionRequired;
    static bool CanAddPartners(Ctx x) => IsOwner(x.Me) && x.Firm.Status == PartnerStatus.Active && x.Firm.Level is PartnerLevel.State or PartnerLevel.Territory;

    static void NeedTeam(Ctx x)
    {
        if (!RunsTeam(x.Me)) throw GatewayProblem.Forbidden("Only the owner or a manager runs the team.");
    }

    static void NeedSell(Ctx x)
    {
        if (!CanSell(x))
            throw GatewayProblem.Forbidden(FirmWorking(x.Firm)
                ? "You can sell once Alnotra has checked you."
                : $"{x.Firm.Name} can sell once Alnotra has approved the firm.");
    }

    string NameOf(Guid accountId) => registry.Get(accountId)?.Name ?? "Someone";

    /// <summary>Leads the caller sees: the whole firm's for who runs the team, else their own.</summary>
    IEnumerable<Lead> LeadsOf(Ctx x) => RunsTeam(x.Me) ? x.Firm.Leads : x.Firm.Leads.Where(l => l.OwnerId == x.Account.Id);

    static Lead LeadIn(Ctx x, Guid leadId) =>
        x.Firm.Leads.FirstOrDefault(l => l.Id == leadId) ?? throw GatewayProblem.NotFound("That prospect is not in your firm.");

    static Lead MyLead(Ctx x, Guid leadId)
    {
        var lead = LeadIn(x, leadId);
        if (lead.OwnerId != x.Account.Id && !RunsTeam(x.Me)) throw GatewayProblem.Forbidden("That prospect is someone else's.");
        return lead;
    }

    static string Required(string? value, string what) =>
        string.IsNullOrWhiteSpace(value) ? throw GatewayProblem.Invalid($"Enter the {what}.") : value.Trim();

    static string Mobile(string? isd, string? mobile) =>
        MobileNumber.ToE164(isd, mobile) ?? throw GatewayProblem.Invalid("Enter a valid mobile number.");

    SeedProduct ProductByCode(string? code) =>
        state.Products.FirstOrDefault(p => string.Equals(p.Code, code, StringComparison.OrdinalIgnoreCase))
        ?? throw GatewayProblem.Invalid($"There is no product '{code}'.");

    // ── shell ──────────────────────────────────────────────────────

    PartnerMe Me(Ctx x) => new(
        x.Firm.PartnerId, x.Firm.Code, x.Firm.Name, x.Firm.Level, x.Firm.Status,
        x.Me.Role, Registry.RoleName(x.Me.Role), x.Account.Name,
        x.Me.Status, x.Me.StaffCode!, CanSell(x), IsOnboarding(x), RunsTeam(x.Me), CanAddPartners(x),
        x.Me.Status == StaffProfileStatus.Active && x.Me.StaffCode is not null ? $"{x.Origin}/verify/{x.Me.StaffCode}" : null);

    PartnerHomeTiles Home(Ctx x)
    {
        var today = PartnerState.Today;
        var mine = RunsTeam(x.Me);
        return new PartnerHomeTiles(
            LeadsOf(x).Count(l => !Closed(l.Stage)),
            x.Firm.Demos.Count(d => (mine || d.OwnerId == x.Account.Id) && d.EndsAtUtc > DateTime.UtcNow),
            x.Firm.Customers.Count(c => c.Status == TenantStatus.Trial && (mine || c.SoldBy == x.Account.Id)),
            x.Firm.Customers.Count(c => c.Status != TenantStatus.Trial && (mine || c.SoldBy == x.Account.Id)),
            x.Firm.CommissionThisMonth,
            x.Firm.PendingPayout,
            x.Firm.FollowUps.Count(f => !f.Done && f.OwnerId == x.Account.Id && f.Due <= today),
            x.Firm.Below.Count);
    }

    Guid Upload(Ctx x, string? fileName, string? contentType, string? base64)
    {
        byte[] bytes;
        try { bytes = Convert.FromBase64String(base64 ?? ""); }
        catch (FormatException) { throw GatewayProblem.Invalid("The file did not arrive whole. Try again."); }
        if (bytes.Length == 0) throw GatewayProblem.Invalid("The file is empty.");
        if (bytes.Length > MaxFileBytes) throw GatewayProblem.Invalid("The file is larger than 10 MB.");
        var file = new StoredFile(Guid.NewGuid(), Required(fileName, "file name"), contentType, bytes, x.Account.Id, DateTime.UtcNow);
        x.Firm.Files[file.Id] = file;
        return file.Id;
    }

    StoredFile FileOf(Ctx x, Guid fileId) =>
        x.Firm.Files.TryGetValue(fileId, out var file) ? file : throw GatewayProblem.NotFound("That file was not uploaded here.");

    // ── onboarding ─────────────────────────────────────────────────

    static readonly (PartnerDocumentType Type, string Name, bool Mandatory)[] FirmDocuments =
    [
        (PartnerDocumentType.Pan, "PAN card of the firm", true),
        (PartnerDocumentType.GstCertificate, "GST certificate", false),
        (PartnerDocumentType.OwnerIdentity, "Owner's Aadhaar or ID", true),
        (PartnerDocumentType.CancelledCheque, "Cancelled cheque", true),
    ];

    static readonly (PartnerDocumentType Type, string Name, bool Mandatory)[] StaffDocuments =
    [
        (PartnerDocumentType.Pan, "Your PAN card", true),
        (PartnerDocumentType.OwnerIdentity, "Your Aadhaar or ID, for the address", true),
    ];

    static List<OnboardingDoc> Docs((PartnerDocumentType Type, string Name, bool Mandatory)[] wanted, List<Document> held) =>
        wanted.Select(w =>
        {
            var latest = held.LastOrDefault(d => d.Type == w.Type && d.Status != PartnerDocumentStatus.Superseded);
            return new OnboardingDoc(w.Type, w.Name, w.Mandatory, latest?.Status, latest?.Note, latest?.Id, latest?.Number);
        }).ToList();

    static bool HasAll((PartnerDocumentType Type, string Name, bool Mandatory)[] wanted, List<Document> held) =>
        wanted.Where(w => w.Mandatory).All(w => held.Any(d => d.Type == w.Type
            && d.Status is PartnerDocumentStatus.Pending or PartnerDocumentStatus.Verified));

    OnboardingState? Onboarding(Ctx x)
    {
        // Onboarding is the owner's; anyone else has nothing here.
        if (!IsOwner(x.Me)) return null;
        var f = x.Firm;
        var detailsDone = IndianFormats.IsPan(f.Details?.Pan);
        var docsDone = HasAll(FirmDocuments, f.Documents);
        var open = f.Status is PartnerStatus.Invited or PartnerStatus.PreOnboarded or PartnerStatus.ActionRequired;
        var next = f.Status switch
        {
            PartnerStatus.PendingHqCheck => "Alnotra is checking your firm. You will hear from us within two working days.",
            PartnerStatus.Active or PartnerStatus.Complete => "Your firm is checked. You can sell.",
            _ when !detailsDone => "Fill in your firm's details.",
            _ when !docsDone => "Upload the documents marked as needed.",
            _ when !f.BankDone => "Add the bank account your commission is paid into.",
            _ => "Send it to Alnotra for checks.",
        };
        return new OnboardingState(f.PartnerId, f.Code, f.Name, f.Level, f.Status, f.StatusReason, f.Covers, f.Sponsor,
            detailsDone, Docs(FirmDocuments, f.Documents), f.BankDone, f.AgreementSigned, f.TrainingDone,
            open && detailsDone && docsDone && f.BankDone, next);
    }

    void NeedOpenOnboarding(Ctx x)
    {
        if (!IsOwner(x.Me)) throw GatewayProblem.Forbidden("Only the owner fills in the firm's onboarding.");
        if (!IsOnboarding(x))
            throw GatewayProblem.Conflict(x.Firm.Status == PartnerStatus.PendingHqCheck
                ? "The onboarding is with Alnotra for checks; it cannot be changed now."
                : "The firm's onboarding is closed.");
    }

    bool SaveDetails(Ctx x, OnboardingDetails? d)
    {
        NeedOpenOnboarding(x);
        if (d is null) throw GatewayProblem.Invalid("Fill in the firm's details.");
        var name = Required(d.FirmName, "firm's name");
        if (!IndianFormats.IsPan(d.Pan)) throw GatewayProblem.Invalid("Enter the firm's PAN, as ABCDE1234F.");
        if (!string.IsNullOrWhiteSpace(d.Gstin) && !IndianFormats.IsGstin(d.Gstin)) throw GatewayProblem.Invalid("That GSTIN is not valid.");
        Required(d.ContactName, "contact person's name");
        if (string.IsNullOrWhiteSpace(d.Email) || !d.Email.Contains('@')) throw GatewayProblem.Invalid("Enter a valid email.");
        x.Firm.Details = d with { Pan = d.Pan!.ToUpperInvariant(), Gstin = d.Gstin?.ToUpperInvariant() };
        x.Firm.OrganisationName = name;
        Advance(x.Firm);
        return true;
    }

    /// <summary>A document upload, for the firm or for one person: the newest of a type supersedes the last.</summary>
    Guid AddDocument(Ctx x, List<Document> held, PartnerDocumentType type, Guid fileId, string? number,
        (PartnerDocumentType Type, string Name, bool Mandatory)[] wanted)
    {
        if (wanted.All(w => w.Type != type)) throw GatewayProblem.Invalid($"A {type} is not asked for here.");
        FileOf(x, fileId);
        if (!string.IsNullOrWhiteSpace(number))
        {
            if (type == PartnerDocumentType.Pan && !IndianFormats.IsPan(number)) throw GatewayProblem.Invalid("That PAN is not valid.");
            if (type == PartnerDocumentType.GstCertificate && !IndianFormats.IsGstin(number)) throw GatewayProblem.Invalid("That GSTIN is not valid.");
        }
        foreach (var old in held.Where(d => d.Type == type && d.Status != PartnerDocumentStatus.Verified))
            old.Status = PartnerDocumentStatus.Superseded;
        var doc = new Document { Id = Guid.NewGuid(), Type = type, Status = PartnerDocumentStatus.Pending, Number = number?.Trim().ToUpperInvariant(), FileId = fileId };
        held.Add(doc);
        return doc.Id;
    }

    Guid UploadFirmDocument(Ctx x, PartnerDocumentType type, Guid fileId, string? number)
    {
        NeedOpenOnboarding(x);
        var id = AddDocument(x, x.Firm.Documents, type, fileId, number, FirmDocuments);
        Advance(x.Firm);
        return id;
    }

    bool SaveBank(Ctx x, string? holder, string? account, string? ifsc)
    {
        NeedOpenOnboarding(x);
        Required(holder, "account holder's name");
        var digits = Required(account, "account number");
        if (digits.Length is < 9 or > 18 || !digits.All(char.IsAsciiDigit)) throw GatewayProblem.Invalid("An account number has 9 to 18 digits.");
        if (!IndianFormats.IsIfsc(ifsc)) throw GatewayProblem.Invalid("That IFSC is not valid.");
        x.Firm.BankDone = true;
        x.Firm.BankAccount = "••••" + digits[^4..];
        Advance(x.Firm);
        return true;
    }

    bool SubmitOnboarding(Ctx x)
    {
        NeedOpenOnboarding(x);
        if (Onboarding(x) is not { CanSubmit: true } now)
            throw GatewayProblem.Invalid("Finish every step first: " + Onboarding(x)!.NextStep);
        SetStatus(x.Firm, PartnerStatus.PendingHqCheck, null);
        log.LogInformation("{Firm} sent its onboarding to Alnotra for checks.", x.Firm.Name);
        return true;
    }

    /// <summary>A firm that has started filling in is onboarding.</summary>
    void Advance(Firm firm)
    {
        if (firm.Status == PartnerStatus.Invited) SetStatus(firm, PartnerStatus.PreOnboarded, null);
    }

    /// <summary>The firm's status, where the sponsor's network and the sign-in's business list show it too.</summary>
    void SetStatus(Firm firm, PartnerStatus status, string? reason)
    {
        firm.Status = status;
        firm.StatusReason = reason;
        if (registry.Tenant(firm.TenantId) is { } tenant)
        {
            tenant.Status = Firms.StatusName(status);
            tenant.CanEnter = Firms.CanEnter(status);
        }
        foreach (var below in state.Firms.SelectMany(f => f.Below).Where(b => b.PartnerId == firm.PartnerId))
            below.Status = status;
    }

    // ── my own checks ──────────────────────────────────────────────

    StaffOnboarding StaffMe(Ctx x)
    {
        var s = x.Me;
        var panDone = s.Pan is not null && s.Documents.Any(d => d.Type == PartnerDocumentType.Pan && d.Status != PartnerDocumentStatus.Superseded);
        var addressDone = s.Address is not null && s.Documents.Any(d => d.Type == PartnerDocumentType.OwnerIdentity && d.Status != PartnerDocumentStatus.Superseded);
        var next = s.Status switch
        {
            StaffProfileStatus.Active => CanSell(x) ? "You are checked. You can sell." : "You are checked; you can sell once the firm is approved.",
            StaffProfileStatus.Submitted => "Alnotra is checking your profile.",
            StaffProfileStatus.SwitchedOff => "Your firm has switched you off for now.",
            _ when !panDone => "Add your PAN and a photo of the card.",
            _ when !addressDone => "Add your address and a photo of your Aadhaar or ID.",
            _ => "Ask your firm to send your profile to Alnotra for checks.",
        };
        return new StaffOnboarding(s.ProfileId, x.Firm.Name, Registry.RoleName(s.Role), s.Status, s.StaffCode, s.Reason,
            Docs(StaffDocuments, s.Documents), panDone, addressDone, CanSell(x), next);
    }

    void NeedOpenProfile(Staff s)
    {
        if (s.Status is not (StaffProfileStatus.Profile or StaffProfileStatus.ChangesNeeded))
            throw GatewayProblem.Conflict(s.Status == StaffProfileStatus.Submitted
                ? "Your profile is with Alnotra for checks; it cannot be changed now."
                : "Your profile is already checked.");
    }

    bool SaveStaffProfile(Ctx x, string? pan, string? address)
    {
        NeedOpenProfile(x.Me);
        if (pan is not null && !IndianFormats.IsPan(pan)) throw GatewayProblem.Invalid("Enter your PAN, as ABCDE1234F.");
        if (pan is not null) x.Me.Pan = pan.Trim().ToUpperInvariant();
        if (address is not null) x.Me.Address = Required(address, "address");
        return true;
    }

    Guid UploadStaffDocument(Ctx x, PartnerDocumentType type, Guid fileId, string? number)
    {
        NeedOpenProfile(x.Me);
        return AddDocument(x, x.Me.Documents, type, fileId, number, StaffDocuments);
    }

    // ── team ───────────────────────────────────────────────────────

    List<PartnerStaffRow> Team(Ctx x)
    {
        NeedTeam(x);
        return x.Firm.Staff.Select(s =>
        {
            var a = registry.Get(s.AccountId);
            return new PartnerStaffRow(s.ProfileId, s.AccountId, a?.Name ?? "", a?.Phone ?? "", s.Role, Registry.RoleName(s.Role),
                s.Status, s.StaffCode, s.Reason, s.ActivatedAtUtc, s.Documents.Count(d => d.Status == PartnerDocumentStatus.Pending));
        }).ToList();
    }

    static readonly string[] HiringRoles = ["agent", "technician", "accounts", "manager"];

    string Invite(Ctx x, string? name, string? isd, string? mobile, string? email, string? role)
    {
        NeedTeam(x);
        var person = Required(name, "name");
        var phone = Mobile(isd, mobile);
        if (!HiringRoles.Contains(role)) throw GatewayProblem.Invalid($"'{role}' is not a role a firm hires under.");
        var mail = string.IsNullOrWhiteSpace(email) ? null : email.Trim();
        if (mail is not null && !mail.Contains('@')) throw GatewayProblem.Invalid("That email is not valid.");

        var account = registry.Find(phone) ?? AddAccount(person, phone, mail);
        var existing = x.Firm.Staff.FirstOrDefault(s => s.AccountId == account.Id);
        if (existing is { Status: not StaffProfileStatus.Released })
            throw GatewayProblem.Conflict($"{account.Name} is already in {x.Firm.Name}.");
        if (existing is not null) x.Firm.Staff.Remove(existing);

        var staff = new Staff
        {
            ProfileId = Guid.NewGuid(), AccountId = account.Id, Role = role!, Status = StaffProfileStatus.Profile,
            InviteToken = Convert.ToHexString(RandomNumberGenerator.GetBytes(12)).ToLowerInvariant(),
        };
        x.Firm.Staff.Add(staff);
        Join(account, x.Firm, role!);
        var url = $"{x.Origin}/invite/{staff.InviteToken}";
        log.LogWarning("Invitation for {Phone} to join {Firm} as {Role}: {Url} (they sign in with a one-time code)",
            phone, x.Firm.Name, Registry.RoleName(role!), url);
        return url;
    }

    Account AddAccount(string name, string phone, string? email)
    {
        var account = new Account { Id = Guid.NewGuid(), Name = name, Phone = phone, Email = email };
        registry.Accounts.Add(account);
        return account;
    }

    void Join(Account account, Firm firm, string role)
    {
        var membership = registry.Membership(account.Id, firm.TenantId);
        if (membership is null)
            registry.Memberships.Add(new Membership { AccountId = account.Id, TenantId = firm.TenantId, Role = role });
        else
        {
            membership.Role = role;
            membership.Active = true;
        }
    }

    Staff ProfileIn(Ctx x, Guid profileId) =>
        x.Firm.Staff.FirstOrDefault(s => s.ProfileId == profileId) ?? throw GatewayProblem.NotFound("That person is not in your firm.");

    /// <summary>Someone else on the team, not the owner.</summary>
    Staff Other(Ctx x, Guid profileId)
    {
        NeedTeam(x);
        var s = ProfileIn(x, profileId);
        if (s.ProfileId == x.Me.ProfileId) throw GatewayProblem.Invalid("You cannot do that to yourself.");
        if (IsOwner(s)) throw GatewayProblem.Forbidden("The owner cannot be switched off or released.");
        return s;
    }

    bool SubmitStaff(Ctx x, Guid profileId)
    {
        NeedTeam(x);
        var s = ProfileIn(x, profileId);
        if (s.Status is not (StaffProfileStatus.Profile or StaffProfileStatus.ChangesNeeded))
            throw GatewayProblem.Conflict($"{NameOf(s.AccountId)} is not waiting to be sent ({s.Status}).");
        if (s.Pan is null || s.Address is null || !HasAll(StaffDocuments, s.Documents))
            throw GatewayProblem.Invalid($"{NameOf(s.AccountId)} has not finished their profile yet.");
        s.Status = StaffProfileStatus.Submitted;
        s.Reason = null;
        log.LogInformation("{Firm} sent {Person} to Alnotra for checks.", x.Firm.Name, NameOf(s.AccountId));
        return true;
    }

    bool SwitchOff(Ctx x, Guid profileId, string? reason)
    {
        var s = Other(x, profileId);
        if (s.Status != StaffProfileStatus.Active) throw GatewayProblem.Conflict($"{NameOf(s.AccountId)} is not active.");
        s.Status = StaffProfileStatus.SwitchedOff;
        s.Reason = string.IsNullOrWhiteSpace(reason) ? "Switched off by the firm" : reason.Trim();
        return true;
    }

    StaffProfileStatus SwitchOn(Ctx x, Guid profileId)
    {
        var s = Other(x, profileId);
        if (s.Status != StaffProfileStatus.SwitchedOff) throw GatewayProblem.Conflict($"{NameOf(s.AccountId)} is not switched off.");
        // Someone checked before comes back active; anyone else goes back to their profile.
        s.Status = s.StaffCode is null ? StaffProfileStatus.Profile : StaffProfileStatus.Active;
        s.Reason = null;
        return s.Status;
    }

    bool Release(Ctx x, Guid profileId)
    {
        var s = Other(x, profileId);
        if (s.Status == StaffProfileStatus.Released) throw GatewayProblem.Conflict($"{NameOf(s.AccountId)} is already released.");
        s.Status = StaffProfileStatus.Released;
        if (registry.Membership(s.AccountId, x.Firm.TenantId) is { } m) m.Active = false;
        foreach (var lead in x.Firm.Leads.Where(l => l.OwnerId == s.AccountId)) lead.OwnerId = x.Account.Id;
        return true;
    }

    List<StaffActivity> Activity(Ctx x, DateOnly from, DateOnly to)
    {
        NeedTeam(x);
        var today = PartnerState.Today;
        bool InRange(DateTime utc) => PartnerState.DayOf(utc) is var d && d >= from && d <= to;
        return x.Firm.Staff.Where(s => s.Status != StaffProfileStatus.Released).Select(s =>
        {
            var done = x.Firm.Interactions.Where(i => i.StaffId == s.AccountId && InRange(i.OccurredAtUtc)).ToList();
            return new StaffActivity(s.AccountId, NameOf(s.AccountId),
                done.Count,
                done.Count(i => i.Input.Kind == InteractionKind.Visit),
                x.Firm.Demos.Count(d => d.OwnerId == s.AccountId && InRange(d.CreatedUtc)),
                x.Firm.Customers.Count(c => c.SoldBy == s.AccountId && c.LeadId is not null && InRange(c.StartedUtc)),
                done.Count(i => i.Input.Outcome == InteractionOutcome.Won),
                x.Firm.FollowUps.Count(f => f.OwnerId == s.AccountId && !f.Done && f.Due < today));
        }).ToList();
    }

    List<CheckIn> CheckIns(Ctx x, DateOnly day)
    {
        NeedTeam(x);
        return x.Firm.Interactions
            .Where(i => i.Input.Latitude is not null && i.Input.Longitude is not null && PartnerState.DayOf(i.OccurredAtUtc) == day)
            .OrderBy(i => i.OccurredAtUtc)
            .Select(i => new CheckIn(i.Input.Id, NameOf(i.StaffId), BusinessOf(x.Firm, i.Input), i.OccurredAtUtc,
                i.Input.Latitude!.Value, i.Input.Longitude!.Value, i.Input.AccuracyMetres))
            .ToList();
    }

    string? BusinessOf(Firm firm, InteractionInput i) =>
        firm.Leads.FirstOrDefault(l => l.Id == i.LeadCaseId)?.Business
        ?? firm.Customers.FirstOrDefault(c => c.OrganisationId == i.OrganisationId)?.Name
        ?? firm.Below.FirstOrDefault(b => b.PartnerId == i.OrganisationId)?.Name;

    // ── network ────────────────────────────────────────────────────

    List<BelowSummary> Network(Ctx x)
    {
        NeedTeam(x);
        return x.Firm.Below.Select(b =>
        {
            // A partner whose own firm lives here is counted from that firm; one that does not
            // keeps the figures it came with.
            if (state.FirmByPartner(b.PartnerId) is not { } live)
                return new BelowSummary(b.PartnerId, b.Code, b.Name, b.Level, b.Prospects, b.Demos, b.Trials, b.WinsThisMonth, b.RenewalsAtRisk);
            var month = PartnerState.Today;
            return new BelowSummary(b.PartnerId, live.Code, live.Name, live.Level,
                live.Leads.Count(l => !Closed(l.Stage)),
                live.Demos.Count(d => d.EndsAtUtc > DateTime.UtcNow),
                live.Customers.Count(c => c.Status == TenantStatus.Trial),
                live.Interactions.Count(i => i.Input.Outcome == InteractionOutcome.Won
                    && PartnerState.DayOf(i.OccurredAtUtc) is var d && d.Year == month.Year && d.Month == month.Month),
                live.Customers.Count(c => c.RenewsOn is { } r && r <= month.AddDays(30) && (c.Health ?? 100) < 50));
        }).ToList();
    }

    AddableAreas Areas(Ctx x)
    {
        if (!CanAddPartners(x)) throw GatewayProblem.Forbidden("Only the owner of a working state or territory partner adds partners.");
        return new AddableAreas(
            x.Firm.Territories.Select(t => new AreaChoice(t.Id, t.Name, x.Firm.Below.Any(b => b.AreaId == t.Id))).ToList(),
            x.Firm.Cities.Select(c => new AreaChoice(c.Id, c.Name, x.Firm.Below.Any(b => b.CityIds.Contains(c.Id)))).ToList());
    }

    Guid AddPartner(Ctx x, NewNetworkPartner? p)
    {
        if (p is null) throw GatewayProblem.Invalid("Fill in the new partner.");
        var areas = Areas(x);
        var allowed = x.Firm.Level == PartnerLevel.State ? new[] { PartnerLevel.Territory, PartnerLevel.Local } : [PartnerLevel.Local];
        if (!allowed.Contains(p.Level)) throw GatewayProblem.Invalid($"A {x.Firm.Level} partner cannot add a {p.Level} partner.");
        var firmName = Required(p.FirmName, "firm's name");
        var contact = Required(p.ContactName, "contact person's name");
        var phone = Mobile(p.Isd, p.Mobile);
        string covers;
        var cityIds = p.CityIds ?? [];
        if (p.Level == PartnerLevel.Territory)
        {
            var area = areas.Territories.FirstOrDefault(t => t.Id == p.AreaId) ?? throw GatewayProblem.Invalid("Choose the territory.");
            if (area.Taken) throw GatewayProblem.Conflict($"{area.Name} already has a partner.");
            covers = area.Name;
        }
        else
        {
            if (cityIds.Count == 0) throw GatewayProblem.Invalid("Choose the city.");
            var cities = cityIds.Select(id => areas.Cities.FirstOrDefault(c => c.Id == id) ?? throw GatewayProblem.Invalid("That city is not in your area.")).ToList();
            if (cities.FirstOrDefault(c => c.Taken) is { } taken) throw GatewayProblem.Conflict($"{taken.Name} already has a partner.");
            covers = string.Join(", ", cities.Select(c => c.Name));
        }

        // The new partner gets a firm of its own to sign in to and onboard; its contact is its owner.
        var account = registry.Find(phone) ?? AddAccount(contact, phone, string.IsNullOrWhiteSpace(p.Email) ? null : p.Email.Trim());
        var firm = new Firm
        {
            TenantId = Guid.NewGuid(), PartnerId = Guid.NewGuid(),
            Code = $"ALN-{(p.Level == PartnerLevel.Territory ? "T" : "L")}{RandomNumberGenerator.GetInt32(100, 1000)}",
            Name = firmName, OrganisationName = firmName, Level = p.Level, Status = PartnerStatus.Invited,
            Covers = covers, Sponsor = x.Firm.Name,
        };
        firm.Staff.Add(new Staff
        {
            ProfileId = Guid.NewGuid(), AccountId = account.Id, Role = "owner", Status = StaffProfileStatus.Active,
            StaffCode = firm.Code + "-01", ActivatedAtUtc = DateTime.UtcNow,
        });
        state.Firms.Add(firm);
        registry.Tenants.Add(new Tenant
        {
            Id = firm.TenantId, Name = firm.Name, OrganisationName = firm.OrganisationName,
            Status = Firms.StatusName(firm.Status), CanEnter = true,
        });
        Join(account, firm, "owner");
        x.Firm.Below.Add(new Below
        {
            PartnerId = firm.PartnerId, Code = firm.Code, Name = firm.Name, Level = p.Level, Status = firm.Status,
            AreaId = p.Level == PartnerLevel.Territory ? p.AreaId : null, CityIds = p.Level == PartnerLevel.Local ? cityIds.ToList() : [],
        });
        log.LogWarning("Invitation for {Phone}: {Firm} ({Level} partner, {Covers}) under {Sponsor}; they sign in with a one-time code.",
            phone, firm.Name, p.Level, covers, x.Firm.Name);
        return firm.PartnerId;
    }

    SponsoredStatus Sponsored(Ctx x, Guid partnerId)
    {
        NeedTeam(x);
        var below = x.Firm.Below.FirstOrDefault(b => b.PartnerId == partnerId)
            ?? throw GatewayProblem.NotFound("That partner is not in your network.");
        var live = state.FirmByPartner(partnerId);
        var status = live?.Status ?? below.Status;
        var rejected = status == PartnerStatus.Rejected;
        return new SponsoredStatus(partnerId, live?.Name ?? below.Name, live?.Level ?? below.Level, status,
            rejected ? live?.StatusReason ?? "Alnotra could not approve the firm." : null,
            rejected ? "Talk to your Alnotra partner manager." : null);
    }

    int ProposeTerritory(Ctx x, string? name, List<int>? cityIds)
    {
        if (!IsOwner(x.Me) || x.Firm.Level != PartnerLevel.State)
            throw GatewayProblem.Forbidden("Only a state partner's owner proposes territories.");
        var title = Required(name, "territory's name");
        if (cityIds is not { Count: > 0 }) throw GatewayProblem.Invalid("Choose the cities the territory covers.");
        if (cityIds.FirstOrDefault(id => x.Firm.Cities.All(c => c.Id != id)) is var unknown and not 0)
            throw GatewayProblem.Invalid($"City {unknown} is not in your state.");
        var id = state.NextProposal();
        x.Firm.Proposals.Add((id, title, cityIds.ToList()));
        log.LogInformation("{Firm} proposed territory {Name} ({Cities} cities) for approval, proposal {Id}.", x.Firm.Name, title, cityIds.Count, id);
        return id;
    }

    // ── prospects ──────────────────────────────────────────────────

    ProspectRow Row(Firm firm, Lead l) => new(
        l.Id, l.Token, l.Business, l.Contact, l.Phone, l.Stage, NameOf(l.OwnerId),
        firm.FollowUps.Where(f => f.LeadId == l.Id && !f.Done).Select(f => (DateTime?)PartnerState.MorningUtc(f.Due)).Min(),
        l.ClaimUntilUtc,
        firm.Interactions.Where(i => i.Input.LeadCaseId == l.Id).Select(i => (DateTime?)i.OccurredAtUtc).Max());

    List<ProspectRow> Prospects(Ctx x, CaseStatus? stage) =>
        LeadsOf(x).Where(l => stage is null || l.Stage == stage)
            .OrderByDescending(l => l.CreatedUtc)
            .Select(l => Row(x.Firm, l)).ToList();

    Guid AddProspect(Ctx x, ProspectInput? p)
    {
        NeedSell(x);
        if (p is null) throw GatewayProblem.Invalid("Fill in the prospect.");
        var business = Required(p.BusinessName, "business name");
        var contact = Required(p.ContactName, "contact person's name");
        var phone = Mobile(p.Isd, p.Mobile);
        if (x.Firm.Leads.FirstOrDefault(l => l.Phone == phone && !Closed(l.Stage)) is { } same)
            throw GatewayProblem.Conflict($"{same.Business} is already a prospect of {NameOf(same.OwnerId)}.");
        var lead = new Lead
        {
            Id = Guid.NewGuid(), Token = PartnerState.LeadToken(), Business = business, BusinessType = p.BusinessType ?? "other",
            Products = p.Products ?? "", Contact = contact, Phone = phone, CityId = p.CityId, Notes = p.Notes,
            Stage = CaseStatus.New, OwnerId = x.Account.Id, CreatedUtc = DateTime.UtcNow, ClaimUntilUtc = DateTime.UtcNow.AddDays(60),
        };
        x.Firm.Leads.Add(lead);
        return lead.Id;
    }

    bool Assign(Ctx x, Guid leadId, Guid toUserId)
    {
        NeedTeam(x);
        var lead = LeadIn(x, leadId);
        if (x.Firm.Staff.FirstOrDefault(s => s.AccountId == toUserId) is not { Status: StaffProfileStatus.Active })
            throw GatewayProblem.Invalid("Give it to someone active in your firm.");
        lead.OwnerId = toUserId;
        return true;
    }

    static readonly CaseStatus[] Pipeline =
        [CaseStatus.New, CaseStatus.Contacted, CaseStatus.DemoScheduled, CaseStatus.InTrial, CaseStatus.Won, CaseStatus.Lost];

    /// <summary>A lead that is won or lost.</summary>
    static bool Closed(CaseStatus s) => s is CaseStatus.Won or CaseStatus.Lost;

    bool SetStage(Ctx x, Guid leadId, CaseStatus stage, string? note)
    {
        var lead = MyLead(x, leadId);
        if (!Pipeline.Contains(stage)) throw GatewayProblem.Invalid($"{stage} is not a sales stage.");
        lead.Stage = stage;
        if (Closed(stage))
            foreach (var f in x.Firm.FollowUps.Where(f => f.LeadId == lead.Id)) f.Done = true;
        if (!string.IsNullOrWhiteSpace(note))
            x.Firm.Interactions.Add(new Interaction(new InteractionInput(Guid.NewGuid(), lead.Id, null, InteractionKind.Note,
                DateTime.UtcNow, stage == CaseStatus.Won ? InteractionOutcome.Won : InteractionOutcome.None,
                $"{stage}: {note.Trim()}", null, null, null, null, null), x.Account.Id, DateTime.UtcNow));
        return true;
    }

    Guid StartTrial(Ctx x, Guid leadId, string? productCode, string? planCode)
    {
        NeedSell(x);
        var lead = MyLead(x, leadId);
        if (lead.Stage == CaseStatus.InTrial || Closed(lead.Stage))
            throw GatewayProblem.Conflict($"{lead.Business} is already {lead.Stage}.");
        var product = ProductByCode(productCode);
        var plan = string.IsNullOrWhiteSpace(planCode) ? null : planCode.Trim();
        if (plan is not null && product.Prices.All(p => !string.Equals(p.Plan, plan, StringComparison.OrdinalIgnoreCase)))
            throw GatewayProblem.Invalid($"{product.Name} has no plan '{plan}'.");
        var customer = new Customer
        {
            OrganisationId = Guid.NewGuid(), Code = state.NextCustomerCode(), Name = lead.Business, Product = product.Name, Plan = plan,
            Status = TenantStatus.Trial, RenewsOn = PartnerState.Today.AddDays(14), SoldBy = x.Account.Id, LeadId = lead.Id,
            StartedUtc = DateTime.UtcNow, Health = 60,
        };
        x.Firm.Customers.Add(customer);
        lead.Stage = CaseStatus.InTrial;
        log.LogWarning("Trial of {Product} for {Business}: message to {Phone} to sign in.", product.Name, lead.Business, lead.Phone);
        return customer.OrganisationId;
    }

    // ── interactions, follow-ups, customers ────────────────────────

    Guid Log(Ctx x, InteractionInput? i)
    {
        if (i is null) throw GatewayProblem.Invalid("Nothing to log.");
        // The outbox may send the same entry twice; the second is the first.
        if (x.Firm.Interactions.Any(e => e.Input.Id == i.Id)) return i.Id;
        Lead? lead = null;
        if (i.LeadCaseId is { } leadId) lead = LeadIn(x, leadId);
        if (i.OrganisationId is { } org && x.Firm.Customers.All(c => c.OrganisationId != org) && x.Firm.Below.All(b => b.PartnerId != org))
            throw GatewayProblem.NotFound("That business is not one of your firm's.");
        foreach (var file in (i.PhotoFileIds ?? []).Append(i.VoiceFileId ?? Guid.Empty).Where(f => f != Guid.Empty))
            FileOf(x, file);
        if (i.NextStepOn is { } on && on < PartnerState.Today) throw GatewayProblem.Invalid("The next step cannot be in the past.");

        var at = i.OccurredAtUtc is { } when && when <= DateTime.UtcNow.AddMinutes(5) ? when : DateTime.UtcNow;
        x.Firm.Interactions.Add(new Interaction(i, x.Account.Id, at));
        if (lead is not null)
        {
            if (lead.Stage == CaseStatus.New) lead.Stage = CaseStatus.Contacted;
            if (i.Outcome == InteractionOutcome.Won) lead.Stage = CaseStatus.Won;
            if (i.Outcome == InteractionOutcome.NotInterested) lead.Stage = CaseStatus.Lost;
        }
        if (i.NextStepOn is { } due)
            x.Firm.FollowUps.Add(new FollowUp
            {
                Id = Guid.NewGuid(), LeadId = i.LeadCaseId, OrganisationId = i.OrganisationId, OwnerId = x.Account.Id, Due = due,
                Text = string.IsNullOrWhiteSpace(i.NextStepText) ? "Follow up" : i.NextStepText.Trim(),
            });
        return i.Id;
    }

    List<InteractionRow> Timeline(Ctx x, Guid? leadId, Guid? orgId) =>
        x.Firm.Interactions
            .Where(e => (leadId is not null && e.Input.LeadCaseId == leadId) || (orgId is not null && e.Input.OrganisationId == orgId))
            .OrderByDescending(e => e.OccurredAtUtc)
            .Select(e => new InteractionRow(e.Input.Id, e.Input.Kind, e.OccurredAtUtc, e.Input.Outcome, e.Input.Notes,
                e.Input.NextStepText, e.Input.NextStepOn, NameOf(e.StaffId), e.Input.Latitude is not null,
                (e.Input.PhotoFileIds?.Count ?? 0) + (e.Input.VoiceFileId is null ? 0 : 1)))
            .ToList();

    List<TodayItem> Today(Ctx x)
    {
        var today = PartnerState.Today;
        var items = new List<TodayItem>();
        foreach (var f in x.Firm.FollowUps.Where(f => !f.Done && f.OwnerId == x.Account.Id && f.Due <= today).OrderBy(f => f.Due))
        {
            var about = x.Firm.Leads.FirstOrDefault(l => l.Id == f.LeadId)?.Business
                ?? x.Firm.Customers.FirstOrDefault(c => c.OrganisationId == f.OrganisationId)?.Name ?? "Follow-up";
            items.Add(new TodayItem("Follow-up", about, f.Due < today ? $"{f.Text} (overdue)" : f.Text, PartnerState.MorningUtc(f.Due),
                f.LeadId, f.OrganisationId, null, f.Id));
        }
        foreach (var d in x.Firm.Demos.Where(d => d.OwnerId == x.Account.Id && d.EndsAtUtc > DateTime.UtcNow && d.EndsAtUtc <= DateTime.UtcNow.AddDays(2)))
            items.Add(new TodayItem("Demo ends", d.BusinessName, $"{d.Product} demo ends soon; extend it or start a trial.", d.EndsAtUtc,
                d.LeadCaseId, null, d.Id, null));
        foreach (var l in x.Firm.Leads.Where(l => l.OwnerId == x.Account.Id && !Closed(l.Stage)
                     && l.ClaimUntilUtc is { } c && c > DateTime.UtcNow && c <= DateTime.UtcNow.AddDays(7)))
            items.Add(new TodayItem("Claim ends", l.Business, "Your claim on this prospect runs out soon.", l.ClaimUntilUtc, l.Id, null, null, null));
        foreach (var c in x.Firm.Customers.Where(c => c.SoldBy == x.Account.Id && c.RenewsOn is { } r && r >= today && r <= today.AddDays(7)))
            items.Add(new TodayItem("Renewal", c.Name, $"{c.Product} renews on {c.RenewsOn:d MMM}.", PartnerState.MorningUtc(c.RenewsOn!.Value),
                null, c.OrganisationId, null, null));
        return items;
    }

    bool FollowUpDone(Ctx x, Guid id)
    {
        var f = x.Firm.FollowUps.FirstOrDefault(f => f.Id == id) ?? throw GatewayProblem.NotFound("That follow-up is not in your firm.");
        if (f.OwnerId != x.Account.Id && !RunsTeam(x.Me)) throw GatewayProblem.Forbidden("That follow-up is someone else's.");
        f.Done = true;
        return true;
    }

    List<CustomerCard> Customers(Ctx x)
    {
        var all = RunsTeam(x.Me);
        return x.Firm.Customers.Where(c => all || c.SoldBy == x.Account.Id).OrderBy(c => c.Name).Select(c => new CustomerCard(
            c.OrganisationId, c.Code, c.Name, c.Product, c.Plan, c.Status, c.RenewsOn, c.LastPaid, c.Overdue, c.Health,
            c.Health switch { null => null, >= 70 => "Healthy", >= 40 => "Watch", _ => "At risk" },
            c.OpenCases,
            x.Firm.Interactions.Where(i => i.Input.OrganisationId == c.OrganisationId || (c.LeadId is not null && i.Input.LeadCaseId == c.LeadId))
                .Select(i => (DateTime?)i.OccurredAtUtc).Max(),
            c.SoldBy is { } by ? NameOf(by) : null,
            c.Alerts.ToList())).ToList();
    }

    // ── demos ──────────────────────────────────────────────────────

    List<DemoRow> Demos(Ctx x)
    {
        var all = RunsTeam(x.Me);
        var now = DateTime.UtcNow;
        return x.Firm.Demos.Where(d => all || d.OwnerId == x.Account.Id).OrderByDescending(d => d.CreatedUtc).Select(d =>
        {
            var over = d.EndsAtUtc <= now;
            var status = over && d.Status != PartnerDemoStatus.HandoverPending ? PartnerDemoStatus.ReadOnly : d.Status;
            return new DemoRow(d.Id, d.Kind, d.Product, d.BusinessName, NameOf(d.OwnerId), status, d.EndsAtUtc,
                over ? 0 : (int)Math.Ceiling((d.EndsAtUtc - now).TotalDays), !d.Extended && status != PartnerDemoStatus.HandoverPending,
                d.TenantId, d.LeadCaseId, d.OpenUrl);
        }).ToList();
    }

    Guid CreateDemo(Ctx x, NewDemo? n)
    {
        NeedSell(x);
        if (n is null) throw GatewayProblem.Invalid("Fill in the demo.");
        var product = ProductByCode(n.ProductCode);
        Lead? lead = null;
        if (n.Kind == PartnerDemoKind.Prospect)
        {
            lead = MyLead(x, n.LeadCaseId ?? throw GatewayProblem.Invalid("A prospect demo is made for a prospect."));
            if (x.Firm.Demos.Any(d => d.LeadCaseId == lead.Id && d.EndsAtUtc > DateTime.UtcNow))
                throw GatewayProblem.Conflict($"{lead.Business} already has a demo running.");
        }
        var id = Guid.NewGuid();
        var demo = new Demo
        {
            Id = id, Kind = n.Kind, Product = product.Name,
            BusinessName = lead?.Business ?? (string.IsNullOrWhiteSpace(n.BusinessName) ? $"{x.Firm.Name} showroom" : n.BusinessName.Trim()),
            OwnerId = x.Account.Id, Status = PartnerDemoStatus.Active, CreatedUtc = DateTime.UtcNow, EndsAtUtc = DateTime.UtcNow.AddDays(14),
            TenantId = Guid.NewGuid(), LeadCaseId = lead?.Id, OpenUrl = $"{x.Origin}/demo/{id}",
        };
        x.Firm.Demos.Add(demo);
        if (lead is { Stage: CaseStatus.New or CaseStatus.Contacted }) lead.Stage = CaseStatus.DemoScheduled;
        return id;
    }

    Demo MyDemo(Ctx x, Guid id)
    {
        var d = x.Firm.Demos.FirstOrDefault(d => d.Id == id) ?? throw GatewayProblem.NotFound("That demo is not in your firm.");
        if (d.OwnerId != x.Account.Id && !RunsTeam(x.Me)) throw GatewayProblem.Forbidden("That demo is someone else's.");
        return d;
    }

    bool ExtendDemo(Ctx x, Guid id)
    {
        var d = MyDemo(x, id);
        if (d.Extended) throw GatewayProblem.Conflict("A demo is extended once.");
        if (d.Status == PartnerDemoStatus.HandoverPending) throw GatewayProblem.Conflict("The demo is being handed over.");
        d.EndsAtUtc = (d.EndsAtUtc > DateTime.UtcNow ? d.EndsAtUtc : DateTime.UtcNow).AddDays(7);
        d.Extended = true;
        d.Status = PartnerDemoStatus.Extended;
        return true;
    }

    bool CloseDemo(Ctx x, Guid id, string? reason)
    {
        var d = MyDemo(x, id);
        x.Firm.Demos.Remove(d);
        log.LogInformation("Demo {Business} ({Product}) closed{Reason}.", d.BusinessName, d.Product, string.IsNullOrWhiteSpace(reason) ? "" : ": " + reason);
        return true;
    }

    bool Handover(Ctx x, Guid id, string? isd, string? mobile, string? name)
    {
        var d = MyDemo(x, id);
        if (d.Status == PartnerDemoStatus.HandoverPending) throw GatewayProblem.Conflict("The demo is already being handed over.");
        var phone = Mobile(isd, mobile);
        d.Status = PartnerDemoStatus.HandoverPending;
        d.HandoverTo = phone;
        var code = RandomNumberGenerator.GetInt32(0, 1_000_000).ToString("D6", System.Globalization.CultureInfo.InvariantCulture);
        log.LogWarning("Handover code for {Phone} ({Name}) to take over the {Product} demo of {Business}: {Code}",
            phone, string.IsNullOrWhiteSpace(name) ? "the owner" : name.Trim(), d.Product, d.BusinessName, code);
        return true;
    }

    // ── devices ────────────────────────────────────────────────────

    Guid RegisterDevice(Ctx x, string? key, string? name, string? platform, string? version, bool rooted, bool screenLock)
    {
        var deviceKey = Required(key, "device key");
        var device = x.Firm.Devices.FirstOrDefault(d => d.UserId == x.Account.Id && d.Key == deviceKey);
        if (device is { RevokedAtUtc: not null })
            throw GatewayProblem.Forbidden($"This device was removed ({device.RevokeReason}). Ask your firm.");
        if (device is null)
        {
            device = new Device { Id = Guid.NewGuid(), UserId = x.Account.Id, Key = deviceKey };
            x.Firm.Devices.Add(device);
            log.LogInformation("{Person} registered device {Name} ({Platform}).", x.Account.Name, name, platform);
        }
        device.Name = string.IsNullOrWhiteSpace(name) ? "Device" : name.Trim();
        device.Platform = platform;
        device.AppVersion = version;
        device.Rooted = rooted;
        device.ScreenLock = screenLock;
        device.LastSeenAtUtc = DateTime.UtcNow;
        return device.Id;
    }

    List<DeviceRow> Devices(Ctx x) =>
        x.Firm.Devices.Where(d => RunsTeam(x.Me) || d.UserId == x.Account.Id)
            .OrderByDescending(d => d.LastSeenAtUtc)
            .Select(d => new DeviceRow(d.Id, d.UserId, d.Name, d.Platform, d.AppVersion, d.LastSeenAtUtc, d.RevokedAtUtc, d.RevokeReason))
            .ToList();

    bool RevokeDevice(Ctx x, Guid id, string? reason)
    {
        var d = x.Firm.Devices.FirstOrDefault(d => d.Id == id) ?? throw GatewayProblem.NotFound("That device is not registered in your firm.");
        if (d.UserId != x.Account.Id && !RunsTeam(x.Me)) throw GatewayProblem.Forbidden("That device is someone else's.");
        if (d.RevokedAtUtc is not null) throw GatewayProblem.Conflict("That device is already removed.");
        d.RevokedAtUtc = DateTime.UtcNow;
        d.RevokeReason = string.IsNullOrWhiteSpace(reason) ? "Removed" : reason.Trim();
        d.Leases.Clear();
        return true;
    }

    // ── decks ──────────────────────────────────────────────────────

    Device MyDevice(Ctx x, Guid deviceId) =>
        x.Firm.Devices.FirstOrDefault(d => d.Id == deviceId && d.UserId == x.Account.Id)
        ?? throw GatewayProblem.NotFound("This device is not registered. Open the app online to register it.");

    /// <summary>Why decks may not be shown on this device, or null.</summary>
    string? DeckRefusal(Ctx x, Device d) =>
        d.RevokedAtUtc is not null ? $"This device was removed ({d.RevokeReason}). Its decks are wiped."
        : x.Me.Status == StaffProfileStatus.SwitchedOff ? "Your firm has switched you off for now."
        : !CanSell(x) ? "Decks open once you and your firm are checked."
        : d.Rooted || !d.ScreenLock ? "Decks cannot be shown on this device: it needs a screen lock and must not be rooted."
        : null;

    DeckSync Decks(Ctx x, Guid deviceId)
    {
        var device = MyDevice(x, deviceId);
        device.LastSeenAtUtc = DateTime.UtcNow;
        var refusal = DeckRefusal(x, device);
        if (refusal is not null)
        {
            device.Leases.Clear();
            return new DeckSync(false, refusal, [], state.Decks.Select(d => d.Seed.VersionId).ToList(),
                x.Account.Name, x.Me.StaffCode ?? x.Firm.Code, state.LeaseDays);
        }
        var decks = state.Decks.Select(d =>
        {
            var product = state.Products.FirstOrDefault(p => p.Id == d.Seed.ProductId);
            var lease = device.Leases.TryGetValue(d.Seed.VersionId, out var until) ? until : DateTime.UtcNow.AddDays(state.LeaseDays);
            return new DeviceDeck(d.Seed.DeckId, d.Seed.VersionId, d.Seed.Title, product?.Name ?? "", d.Seed.Language,
                (short)d.Pages.Count, d.Seed.AllowCasting, lease, d.Seed.ProductId);
        }).ToList();
        return new DeckSync(true, null, decks, [], x.Account.Name, x.Me.StaffCode ?? x.Firm.Code, state.LeaseDays);
    }

    Deck DeckOf(int versionId) =>
        state.Decks.FirstOrDefault(d => d.Seed.VersionId == versionId) ?? throw GatewayProblem.NotFound("That deck version is not offered.");

    DeckKey Lease(Ctx x, Guid deviceId, int versionId)
    {
        var device = MyDevice(x, deviceId);
        if (DeckRefusal(x, device) is { } refusal) throw GatewayProblem.Forbidden(refusal);
        var deck = DeckOf(versionId);
        var until = DateTime.UtcNow.AddDays(state.LeaseDays);
        device.Leases[versionId] = until;
        return new DeckKey(versionId, Convert.ToBase64String(deck.Key), until,
            deck.Seed.Pages.Select((p, i) => new DeckKeyPage((short)(i + 1), p.TalkTrack, p.IsPriceSlide)).ToList());
    }

    byte[] Page(Ctx x, Guid deviceId, int versionId, short pageNo)
    {
        var device = MyDevice(x, deviceId);
        if (DeckRefusal(x, device) is { } refusal) throw GatewayProblem.Forbidden(refusal);
        if (!device.Leases.TryGetValue(versionId, out var until) || until <= DateTime.UtcNow)
            throw GatewayProblem.Forbidden("This device holds no lease for that deck. Update the decks first.");
        var deck = DeckOf(versionId);
        if (pageNo < 1 || pageNo > deck.Pages.Count) throw GatewayProblem.NotFound($"The deck has no page {pageNo}.");
        return deck.Seal(pageNo - 1);
    }

    List<PriceLine> Prices(short productId)
    {
        var product = state.Products.FirstOrDefault(p => p.Id == productId) ?? throw GatewayProblem.NotFound("There is no such product.");
        return product.Prices.Select(p => new PriceLine(p.Plan, p.Amount, p.Cycle)).ToList();
    }

    Guid RecordPresentation(Ctx x, PresentationInput? p)
    {
        if (p is null) throw GatewayProblem.Invalid("Nothing to record.");
        // Sent again from the outbox, the same session is recorded once.
        if (x.Firm.Presentations.Any(e => e.Input.SessionId == p.SessionId)) return p.SessionId;
        if (p.DeviceId != Guid.Empty) MyDevice(x, p.DeviceId);
        DeckOf(p.VersionId);
        if (p.EndedAtUtc < p.StartedAtUtc) throw GatewayProblem.Invalid("The presentation ends before it starts.");
        if (p.LeadId is { } lead) LeadIn(x, lead);
        x.Firm.Presentations.Add(new Presentation { Input = p, StaffId = x.Account.Id });
        return p.SessionId;
    }

    string SummaryLink(Ctx x, Guid sessionId, string? customerName)
    {
        var p = x.Firm.Presentations.FirstOrDefault(e => e.Input.SessionId == sessionId)
            ?? throw GatewayProblem.NotFound("That presentation has not reached Alnotra yet.");
        p.Customer = string.IsNullOrWhiteSpace(customerName) ? p.Customer : customerName.Trim();
        p.LinkToken ??= Convert.ToHexString(RandomNumberGenerator.GetBytes(12)).ToLowerInvariant();
        return $"{x.Origin}/s/{p.LinkToken}";
    }
}
