namespace Alnotra.Console.Security;

/// <summary>
/// Where console capability changes from reading to administering. This only
/// decides what the console's OWN pages show a partner who has been invited in.
/// </summary>
public static class ConsoleRoles
{
    /// <summary>
    /// Role values are matched case-sensitively by Rank and Name; any other spelling ranks 0, below
    /// Member.
    /// </summary>
    public const string Owner = "owner";
    public const string Admin = "admin";
    public const string Finance = "finance";
    /// <summary>
    /// Invitable is built from these constants, so Owner is never offered as an invite target.
    /// </summary>
    public const string Member = "member";

    /// <summary>
    /// Roles an existing owner/admin may invite someone INTO. Deliberately not
    /// "owner".
    /// </summary>
    public static readonly IReadOnlyList<string> Invitable = new[] { Admin, Finance, Member };

    /// <summary>Higher ranks can do everything the lower ranks can.</summary>
    public static int Rank(string role) => role switch
    {
        Owner => 4,
        Admin => 3,
        Finance => 2,
        Member => 1,
        _ => 0,
    };

    /// <summary>
    /// Display label for a role. Unknown roles show as their raw value, and null becomes an empty
    /// string.
    /// </summary>
    public static string Name(string role) => role switch
    {
        Owner => "Owner",
        Admin => "Admin",
        Finance => "Finance",
        Member => "Member",
        _ => role ?? "",
    };
}

/// <summary>
/// Named authorization policies. These only gate what the console's OWN pages
/// show.
/// </summary>
public static class ConsolePolicies
{
    /// <summary>Any signed-in partner may see the console.</summary>
    public const string Console = "console.home";

    /// <summary>Owner or Admin only.</summary>
    public const string Manage = "console.manage";

    /// <summary>Owner or Finance.</summary>
    public const string Billing = "console.billing";

    /// <summary>Superuser OR Owner/Admin of the org.</summary>
    public const string Partner = "console.partner";

    /// <summary>Owner/Admin only.</summary>
    public static bool CanManage(string? role) => role is ConsoleRoles.Owner or ConsoleRoles.Admin;
}
