// A stand-in for the Alnotra server, for development only; not the product.
extern alias alnotra;
using System.Security.Cryptography;
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Common.Time;
using Alnotra.Partner.Ui.Services;
using alnotra::Alnotra.Core.Data.Entities;

namespace Alnotra.Stubs.AlnotraServer;

/// <summary>
/// The partner side's state, per firm, in memory: the firm and its onboarding, its people, its
/// leads and customers, demos, devices and the presentations given on them, and the files they
/// sent. Built from the seed at start-up; the operations change it under <see cref="Registry.Gate"/>.
/// </summary>
public sealed class PartnerState
{
    public List<Firm> Firms { get; } = [];
    public List<SeedProduct> Products { get; }
    public List<Deck> Decks { get; }
    public int LeaseDays { get; }
    int nextProposal = 1;
    int nextCode = 10500;

    public PartnerState(Seed seed)
    {
        Products = seed.Products;
        LeaseDays = seed.LeaseDays;
        Decks = seed.Decks.Select(d => new Deck(d)).ToList();
        var today = Today;
        foreach (var s in seed.Firms)
        {
            var firm = new Firm
            {
                TenantId = s.TenantId,
                PartnerId = s.PartnerId,
                Code = s.Code,
                Name = s.Name,
                OrganisationName = s.OrganisationName,
                Level = Enum.Parse<PartnerLevel>(s.Level),
                Status = s.Status,
                StatusReason = s.StatusReason,
                Covers = s.Covers,
                Sponsor = s.Sponsor,
                CommissionThisMonth = s.CommissionThisMonth,
                PendingPayout = s.PendingPayout,
                Territories = s.Territories,
                Cities = s.Cities,
            };
            foreach (var m in s.Staff)
            {
                var staff = new Staff
                {
                    ProfileId = m.ProfileId,
                    AccountId = m.Account,
                    Role = m.Role,
                    Status = Enum.Parse<StaffProfileStatus>(m.Status),
                    StaffCode = m.StaffCode,
                    ActivatedAtUtc = m.ActiveForDays is { } days ? DateTime.UtcNow.AddDays(-days) : null,
                    Pan = m.Pan,
                    Address = m.Address,
                };
                // Someone already checked handed in their documents and had them verified.
                if (staff.Status is StaffProfileStatus.Active or StaffProfileStatus.SwitchedOff && staff.Pan is not null)
                    staff.Documents.AddRange(Verified(PartnerDocumentType.Pan, PartnerDocumentType.OwnerIdentity));
                firm.Staff.Add(staff);
            }
            firm.Below.AddRange(s.Below);
            foreach (var p in s.Prospects)
            {
                var lead = new Lead
                {
                    Id = p.LeadId, Token = LeadToken(), Business = p.Business, BusinessType = p.BusinessType, Products = p.Products,
                    Contact = p.Contact, Phone = p.Phone, Stage = Enum.Parse<CaseStatus>(p.Stage), OwnerId = p.Owner,
                    Notes = p.Notes, CreatedUtc = DateTime.UtcNow.AddDays(-10), ClaimUntilUtc = DateTime.UtcNow.AddDays(50),
                };
                firm.Leads.Add(lead);
                if (p.FollowUpInDays is { } due)
                    firm.FollowUps.Add(new FollowUp
                    {
                        Id = Guid.NewGuid(), LeadId = lead.Id, OwnerId = p.Owner, Due = today.AddDays(due), Text = p.FollowUp ?? "Follow up",
                    });
            }
            foreach (var c in s.Customers)
                firm.Customers.Add(new Customer
                {
                    OrganisationId = c.OrganisationId, Code = c.Code, Name = c.Name, Product = c.Product, Plan = c.Plan, Status = c.Status,
                    RenewsOn = c.RenewsInDays is { } r ? today.AddDays(r) : null,
                    LastPaid = c.LastPaidDaysAgo is { } p ? today.AddDays(-p) : null,
                    Overdue = c.Overdue, Health = c.Health, OpenCases = c.OpenCases, SoldBy = c.SoldBy, Alerts = c.Alerts,
                    StartedUtc = DateTime.UtcNow.AddDays(-90),
                });
            if (s.Onboarding is { } o)
            {
                firm.Details = new OnboardingDetails(o.FirmName, null, o.Pan, null, o.ContactName, o.Email);
                firm.BankDone = o.BankDone;
            }
            else if (s.Status is PartnerStatus.Active or PartnerStatus.Complete)
            {
                // A firm already working went through its checks: its onboarding stands complete.
                firm.Details = new OnboardingDetails(s.OrganisationName, s.Name, null, null, null, null);
                firm.BankDone = firm.AgreementSigned = firm.TrainingDone = true;
                firm.Documents.AddRange(Verified(PartnerDocumentType.Pan, PartnerDocumentType.GstCertificate,
                    PartnerDocumentType.OwnerIdentity, PartnerDocumentType.CancelledCheque));
            }
            Firms.Add(firm);
        }
    }

    static IEnumerable<Document> Verified(params PartnerDocumentType[] types) =>
        types.Select(t => new Document { Id = Guid.NewGuid(), Type = t, Status = PartnerDocumentStatus.Verified });

    /// <summary>Today's date in India, where the partners work.</summary>
    public static DateOnly Today => DateOnly.FromDateTime(Ist.FromUtc(DateTime.UtcNow));

    /// <summary>Ten in the morning, India time, of a day, as UTC.</summary>
    public static DateTime MorningUtc(DateOnly day) => day.ToDateTime(new TimeOnly(10, 0)) - Ist.Offset;

    public static DateOnly DayOf(DateTime utc) => DateOnly.FromDateTime(Ist.FromUtc(utc));

    public Firm? FirmOf(Guid tenantId) => Firms.FirstOrDefault(f => f.TenantId == tenantId);

    public Firm? FirmByPartner(Guid partnerId) => Firms.FirstOrDefault(f => f.PartnerId == partnerId);

    public int NextProposal() => nextProposal++;

    /// <summary>A customer code in the house style ("ORG-10501").</summary>
    public string NextCustomerCode() => "ORG-" + (++nextCode);

    public static string LeadToken() =>
        "LD-" + Convert.ToHexString(RandomNumberGenerator.GetBytes(3));
}

public sealed class Firm
{
    public Guid TenantId { get; init; }
    public Guid PartnerId { get; init; }
    public string Code { get; set; } = "";
    public string Name { get; set; } = "";
    public string OrganisationName { get; set; } = "";
    public PartnerLevel Level { get; set; }
    public PartnerStatus Status { get; set; }
    public string? StatusReason { get; set; }
    public string? Covers { get; set; }
    public string? Sponsor { get; set; }
    public decimal CommissionThisMonth { get; set; }
    public decimal PendingPayout { get; set; }
    public OnboardingDetails? Details { get; set; }
    public bool BankDone { get; set; }
    public string? BankAccount { get; set; }
    public bool AgreementSigned { get; set; }
    public bool TrainingDone { get; set; }
    public List<Document> Documents { get; } = [];
    public List<Staff> Staff { get; } = [];
    public List<SeedArea> Territories { get; set; } = [];
    public List<SeedArea> Cities { get; set; } = [];
    public List<Below> Below { get; } = [];
    public List<(int Id, string Name, List<int> CityIds)> Proposals { get; } = [];
    public List<Lead> Leads { get; } = [];
    public List<FollowUp> FollowUps { get; } = [];
    public List<Customer> Customers { get; } = [];
    public List<Interaction> Interactions { get; } = [];
    public List<Demo> Demos { get; } = [];
    public List<Device> Devices { get; } = [];
    public List<Presentation> Presentations { get; } = [];
    public Dictionary<Guid, StoredFile> Files { get; } = [];
}

/// <summary>One person's place in a firm, with their own checks.</summary>
public sealed class Staff
{
    public Guid ProfileId { get; init; }
    public Guid AccountId { get; init; }
    public string Role { get; set; } = "agent";
    public StaffProfileStatus Status { get; set; }
    public string? StaffCode { get; set; }
    public string? Reason { get; set; }
    public DateTime? ActivatedAtUtc { get; set; }
    public string? Pan { get; set; }
    public string? Address { get; set; }
    public List<Document> Documents { get; } = [];
    public string? InviteToken { get; set; }
}

/// <summary>A document handed in for checks; a newer one of the same type supersedes it.</summary>
public sealed class Document
{
    public Guid Id { get; init; }
    public PartnerDocumentType Type { get; init; }
    public PartnerDocumentStatus Status { get; set; }
    public string? Note { get; set; }
    public string? Number { get; init; }
    public Guid FileId { get; init; }
}

/// <summary>A partner this firm brought in. When it signs in here, its own firm is the live one.</summary>
public sealed class Below
{
    public Guid PartnerId { get; init; }
    public string Code { get; set; } = "";
    public string Name { get; set; } = "";
    public PartnerLevel Level { get; set; }
    public PartnerStatus Status { get; set; }
    public int? AreaId { get; set; }
    public List<int> CityIds { get; set; } = [];
    public int Prospects { get; set; }
    public int Demos { get; set; }
    public int Trials { get; set; }
    public int WinsThisMonth { get; set; }
    public int RenewalsAtRisk { get; set; }
}

public sealed class Lead
{
    public Guid Id { get; init; }
    public string Token { get; init; } = "";
    public string Business { get; set; } = "";
    public string BusinessType { get; set; } = "";
    public string Products { get; set; } = "";
    public string Contact { get; set; } = "";
    public string? Phone { get; set; }
    public int? CityId { get; set; }
    public string? Notes { get; set; }
    public CaseStatus Stage { get; set; }
    public Guid OwnerId { get; set; }
    public DateTime CreatedUtc { get; init; }
    public DateTime? ClaimUntilUtc { get; set; }
}

public sealed class FollowUp
{
    public Guid Id { get; init; }
    public Guid? LeadId { get; init; }
    public Guid? OrganisationId { get; init; }
    public Guid OwnerId { get; init; }
    public DateOnly Due { get; init; }
    public string Text { get; init; } = "";
    public bool Done { get; set; }
}

public sealed class Customer
{
    public Guid OrganisationId { get; init; }
    public string Code { get; init; } = "";
    public string Name { get; set; } = "";
    public string Product { get; set; } = "";
    public string? Plan { get; set; }
    public TenantStatus Status { get; set; }
    public DateOnly? RenewsOn { get; set; }
    public DateOnly? LastPaid { get; set; }
    public decimal Overdue { get; set; }
    public byte? Health { get; set; }
    public int OpenCases { get; set; }
    public Guid? SoldBy { get; set; }
    public Guid? LeadId { get; init; }
    public List<string> Alerts { get; set; } = [];
    public DateTime StartedUtc { get; init; }
}

public sealed record Interaction(InteractionInput Input, Guid StaffId, DateTime OccurredAtUtc);

public sealed class Demo
{
    public Guid Id { get; init; }
    public PartnerDemoKind Kind { get; init; }
    public string Product { get; init; } = "";
    public string BusinessName { get; init; } = "";
    public Guid OwnerId { get; init; }
    public PartnerDemoStatus Status { get; set; }
    public DateTime CreatedUtc { get; init; }
    public DateTime EndsAtUtc { get; set; }
    public bool Extended { get; set; }
    public Guid TenantId { get; init; }
    public Guid? LeadCaseId { get; init; }
    public string OpenUrl { get; init; } = "";
    public string? HandoverTo { get; set; }
}

public sealed class Device
{
    public Guid Id { get; init; }
    public Guid UserId { get; init; }
    public string Key { get; init; } = "";
    public string Name { get; set; } = "";
    public string? Platform { get; set; }
    public string? AppVersion { get; set; }
    public bool Rooted { get; set; }
    public bool ScreenLock { get; set; }
    public DateTime LastSeenAtUtc { get; set; }
    public DateTime? RevokedAtUtc { get; set; }
    public string? RevokeReason { get; set; }
    /// <summary>Deck version to the end of its lease on this device.</summary>
    public Dictionary<int, DateTime> Leases { get; } = [];
}

public sealed class Presentation
{
    public PresentationInput Input { get; init; } = null!;
    public Guid StaffId { get; init; }
    public string? Customer { get; set; }
    public string? LinkToken { get; set; }
}

public sealed record StoredFile(Guid Id, string FileName, string? ContentType, byte[] Bytes, Guid UploadedBy, DateTime AtUtc);

/// <summary>
/// A deck version: its key, made at start-up, and its pages, blank placeholder images with one
/// colour each, as PNG.
/// </summary>
public sealed class Deck
{
    public SeedDeck Seed { get; }
    public byte[] Key { get; } = RandomNumberGenerator.GetBytes(32);
    public List<byte[]> Pages { get; }

    public Deck(SeedDeck seed)
    {
        Seed = seed;
        Pages = seed.Pages.Select((_, i) => PlaceholderPng.Make(320, 180, i + 1)).ToList();
    }

    /// <summary>A page sealed as the app opens it: 12-byte nonce, ciphertext, 16-byte tag (AES-GCM).</summary>
    public byte[] Seal(int index)
    {
        var plain = Pages[index];
        var sealedBytes = new byte[12 + plain.Length + 16];
        var nonce = sealedBytes.AsSpan(0, 12);
        RandomNumberGenerator.Fill(nonce);
        using var aes = new AesGcm(Key, 16);
        aes.Encrypt(nonce, plain, sealedBytes.AsSpan(12, plain.Length), sealedBytes.AsSpan(12 + plain.Length));
        return sealedBytes;
    }
}
