// A stand-in for the Alnotra server, for development only; not the product.
using Alnotra.Core.Common.Validation;

namespace Alnotra.Stubs.AlnotraServer;

/// <summary>
/// Who can sign in and where: the accounts, the businesses (tenants) and which account works in
/// which business under which role. The sign-in reads it; the partner operations add people to
/// it and take them out. Every read and write happens under <see cref="Gate"/>.
/// </summary>
public sealed class Registry
{
    /// <summary>The one lock for the stand-in's state, sign-in and partner side alike.</summary>
    public static readonly object Gate = new();

    public List<Account> Accounts { get; } = [];
    public List<Tenant> Tenants { get; } = [];
    public List<Membership> Memberships { get; } = [];

    /// <summary>The role codes the partner app uses, and their names.</summary>
    public static string RoleName(string role) => role switch
    {
        "owner" => "Owner",
        "manager" => "Manager",
        "agent" => "Sales executive",
        "technician" => "Technician",
        "accounts" => "Accounts",
        _ => role,
    };

    /// <summary>
    /// The account a typed identifier names: an email as it is, or any form of mobile number
    /// (read against +91, as the app reads it).
    /// </summary>
    public Account? Find(string? identifier)
    {
        if (string.IsNullOrWhiteSpace(identifier)) return null;
        var typed = identifier.Trim();
        if (typed.Contains('@'))
            return Accounts.FirstOrDefault(a => string.Equals(a.Email, typed, StringComparison.OrdinalIgnoreCase));
        var phone = MobileNumber.Normalise(typed, "+91");
        return phone is null ? null : Accounts.FirstOrDefault(a => a.Phone == phone);
    }

    public Account? Get(Guid id) => Accounts.FirstOrDefault(a => a.Id == id);

    public Tenant? Tenant(Guid id) => Tenants.FirstOrDefault(t => t.Id == id);

    public Membership? Membership(Guid accountId, Guid tenantId) =>
        Memberships.FirstOrDefault(m => m.AccountId == accountId && m.TenantId == tenantId);

    /// <summary>The businesses an account works in, released ones left out.</summary>
    public List<(Tenant Tenant, Membership Membership)> WorkspacesOf(Guid accountId) =>
        Memberships.Where(m => m.AccountId == accountId && m.Active)
            .Select(m => (Tenant(m.TenantId)!, m))
            .Where(w => w.Item1 is not null)
            .ToList();
}

/// <summary>A person's sign-in: credentials, second factor and the devices they trust.</summary>
public sealed class Account
{
    public Guid Id { get; init; }
    public string Name { get; set; } = "";
    public string? Phone { get; set; }
    public string? Email { get; set; }
    public string? Password { get; set; }
    public string UserType { get; set; } = "Customer";
    public bool MustChangePassword { get; set; }
    public bool MfaRequired { get; set; }
    public byte[]? AuthenticatorKey { get; set; }
    public List<string> RecoveryCodes { get; set; } = [];
    /// <summary>Device id to the end of its trust.</summary>
    public Dictionary<string, DateTime> TrustedDevices { get; } = [];
    public int FailedPasswords { get; set; }
    public DateTime? LockedUntilUtc { get; set; }

    public static Account From(SeedAccount s) => new()
    {
        Id = s.Id,
        Name = s.Name,
        Phone = s.Phone is null ? null : MobileNumber.Normalise(s.Phone, "+91") ?? s.Phone,
        Email = s.Email,
        Password = s.Password,
        UserType = s.UserType,
        MustChangePassword = s.MustChangePassword,
        MfaRequired = s.MfaRequired,
        AuthenticatorKey = string.IsNullOrWhiteSpace(s.AuthenticatorKey) ? null : Totp.FromBase32(s.AuthenticatorKey),
        RecoveryCodes = s.RecoveryCodes.ToList(),
    };

    /// <summary>Who the account is, for log lines: the phone, else the email.</summary>
    public string Label => Phone ?? Email ?? Id.ToString();
}

/// <summary>A business people sign in to; for the partner app, a partner firm.</summary>
public sealed class Tenant
{
    public Guid Id { get; init; }
    public string Name { get; set; } = "";
    public string OrganisationName { get; set; } = "";
    /// <summary>As the workspace list shows it.</summary>
    public string Status { get; set; } = "Active";
    public bool CanEnter { get; set; } = true;
}

/// <summary>One account working in one business.</summary>
public sealed class Membership
{
    public Guid AccountId { get; init; }
    public Guid TenantId { get; init; }
    public string Role { get; set; } = "agent";
    /// <summary>False once released: the business no longer shows at sign-in.</summary>
    public bool Active { get; set; } = true;
}
