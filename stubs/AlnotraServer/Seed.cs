// A stand-in for the Alnotra server, for development only; not the product.
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Alnotra.Stubs.AlnotraServer;

/// <summary>
/// What seed.json holds: the accounts that sign in, the partner firms they work for, and the
/// products and decks the firms sell. Read once at start-up; everything after that lives in
/// memory and is gone when the stand-in stops.
/// </summary>
public sealed class Seed
{
    /// <summary>The app client ids allowed to sign in.</summary>
    public List<string> Clients { get; set; } = [];
    public int AccessTokenMinutes { get; set; } = 15;
    /// <summary>How long a device may keep a deck's key before it has to ask again.</summary>
    public int LeaseDays { get; set; } = 7;
    public List<SeedAccount> Accounts { get; set; } = [];
    public List<SeedFirm> Firms { get; set; } = [];
    public List<SeedProduct> Products { get; set; } = [];
    public List<SeedDeck> Decks { get; set; } = [];

    /// <summary>The seed file's JSON: snake_case names, enums by name.</summary>
    public static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web)
    {
        PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower,
        ReadCommentHandling = JsonCommentHandling.Skip,
        AllowTrailingCommas = true,
        Converters = { new JsonStringEnumConverter() },
    };

    public static Seed Load(string path) =>
        JsonSerializer.Deserialize<Seed>(File.ReadAllText(path), Json)
        ?? throw new InvalidDataException($"{path} holds no seed.");
}

/// <summary>One person who can sign in. Which steps they meet follows from these fields.</summary>
public sealed class SeedAccount
{
    public Guid Id { get; set; }
    public string Name { get; set; } = "";
    /// <summary>E.164, as the app sends it ("+919876500001").</summary>
    public string? Phone { get; set; }
    public string? Email { get; set; }
    /// <summary>Null for an account that signs in by code only.</summary>
    public string? Password { get; set; }
    public string UserType { get; set; } = "Customer";
    public bool MustChangePassword { get; set; }
    /// <summary>The account must have an authenticator; without one, sign-in sets one up.</summary>
    public bool MfaRequired { get; set; }
    /// <summary>Base32 key of an authenticator already set up.</summary>
    public string? AuthenticatorKey { get; set; }
    public List<string> RecoveryCodes { get; set; } = [];
    /// <summary>What this account is for, shown in the start-up log.</summary>
    public string? Note { get; set; }
}

/// <summary>
/// A partner firm: the business its people sign in to, and its side of the partner app. Levels
/// and staff statuses are the names of the app's enums.
/// </summary>
public sealed class SeedFirm
{
    public Guid TenantId { get; set; }
    public Guid PartnerId { get; set; }
    public string Code { get; set; } = "";
    public string Name { get; set; } = "";
    public string OrganisationName { get; set; } = "";
    public string Level { get; set; } = "Local";
    public Alnotra.Core.Common.Enums.PartnerStatus Status { get; set; } = Alnotra.Core.Common.Enums.PartnerStatus.Active;
    public string? StatusReason { get; set; }
    /// <summary>The area the firm covers, in words.</summary>
    public string? Covers { get; set; }
    /// <summary>The firm that brought this one in.</summary>
    public string? Sponsor { get; set; }
    public decimal CommissionThisMonth { get; set; }
    public decimal PendingPayout { get; set; }
    public List<SeedStaff> Staff { get; set; } = [];
    /// <summary>Territories a partner below may take (for a state partner).</summary>
    public List<SeedArea> Territories { get; set; } = [];
    /// <summary>Cities a local partner below may take.</summary>
    public List<SeedArea> Cities { get; set; } = [];
    /// <summary>Partners this firm sponsors, already in the network.</summary>
    public List<Below> Below { get; set; } = [];
    public List<SeedProspect> Prospects { get; set; } = [];
    public List<SeedCustomer> Customers { get; set; } = [];
    public SeedOnboarding? Onboarding { get; set; }
}

/// <summary>One person's place in a firm.</summary>
public sealed class SeedStaff
{
    public Guid ProfileId { get; set; }
    public Guid Account { get; set; }
    public string Role { get; set; } = "agent";
    public string Status { get; set; } = "Active";
    public string? StaffCode { get; set; }
    public int? ActiveForDays { get; set; }
    public string? Pan { get; set; }
    public string? Address { get; set; }
}

public sealed class SeedArea
{
    public int Id { get; set; }
    public string Name { get; set; } = "";
}

public sealed class SeedProspect
{
    public Guid LeadId { get; set; }
    public string Business { get; set; } = "";
    public string BusinessType { get; set; } = "other";
    public string Products { get; set; } = "";
    public string Contact { get; set; } = "";
    public string? Phone { get; set; }
    public string Stage { get; set; } = "New";
    /// <summary>The account that works the lead.</summary>
    public Guid Owner { get; set; }
    /// <summary>Days from today of the next follow-up; negative is overdue.</summary>
    public int? FollowUpInDays { get; set; }
    public string? FollowUp { get; set; }
    public string? Notes { get; set; }
}

public sealed class SeedCustomer
{
    public Guid OrganisationId { get; set; }
    public string Code { get; set; } = "";
    public string Name { get; set; } = "";
    public string Product { get; set; } = "";
    public string? Plan { get; set; }
    public Alnotra.Core.Common.Enums.TenantStatus Status { get; set; } = Alnotra.Core.Common.Enums.TenantStatus.Active;
    public int? RenewsInDays { get; set; }
    public int? LastPaidDaysAgo { get; set; }
    public decimal Overdue { get; set; }
    public byte? Health { get; set; }
    public int OpenCases { get; set; }
    public Guid? SoldBy { get; set; }
    public List<string> Alerts { get; set; } = [];
}

/// <summary>Where an onboarding firm has got to.</summary>
public sealed class SeedOnboarding
{
    public string? FirmName { get; set; }
    public string? Pan { get; set; }
    public string? ContactName { get; set; }
    public string? Email { get; set; }
    public bool BankDone { get; set; }
}

/// <summary>A product partners sell, with its price list.</summary>
public sealed class SeedProduct
{
    public short Id { get; set; }
    public string Code { get; set; } = "";
    public string Name { get; set; } = "";
    public List<SeedPrice> Prices { get; set; } = [];
}

public sealed class SeedPrice
{
    public string Plan { get; set; } = "";
    public decimal Amount { get; set; }
    public string Cycle { get; set; } = "Monthly";
}

/// <summary>A sales deck; its pages are blank placeholder images made at start-up.</summary>
public sealed class SeedDeck
{
    public int DeckId { get; set; }
    public int VersionId { get; set; }
    public string Title { get; set; } = "";
    public short ProductId { get; set; }
    public string Language { get; set; } = "English";
    public bool AllowCasting { get; set; }
    public List<SeedPage> Pages { get; set; } = [];
}

public sealed class SeedPage
{
    public string TalkTrack { get; set; } = "";
    public bool IsPriceSlide { get; set; }
}
