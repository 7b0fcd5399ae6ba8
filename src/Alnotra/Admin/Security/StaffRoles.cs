using System;
using System.Collections.Generic;
using Alnotra.Core.Common;

namespace Alnotra.Admin.Security;

/// <summary>
/// The closed set of platform staff roles. Codes are authorization
/// vocabulary. Ids come from <see cref="SystemRoles"/>, the shared
/// vocabulary the Identity validator reads.
/// </summary>
public static class StaffRoles
{
    /// <summary>
    /// Codes are matched exactly and case-sensitively, by Name's switch and by
    /// AdminPolicies.Allows, so "SuperAdmin" matches no role. A new code needs entries in All, Ids
    /// and Name, or Name returns the raw code.
    /// </summary>
    public const string SuperAdmin = "superadmin";
    public const string Finance = "finance";
    public const string Sales = "sales";
    public const string Support = "support";
    public const string PartnerManager = "partnermanager";

    /// <summary>
    /// All staff role codes in display order.
    /// </summary>
    public static readonly IReadOnlyList<string> All =
        [SuperAdmin, Finance, Sales, Support, PartnerManager];

    /// <summary>
    /// Well-known Role ids on Identity. Byte-equal to
    /// <see cref="SystemRoles"/> and
    /// <c>EnsurePlatformStaffCommand.Ids</c>.
    /// Only platform-scoped membership in one of these is treated
    /// as admin membership at the gate.
    /// </summary>
    public static readonly IReadOnlyDictionary<string, Guid> Ids =
        new Dictionary<string, Guid>
        {
            [SuperAdmin] = SystemRoles.PlatformSuperAdmin,
            [Finance] = SystemRoles.PlatformFinance,
            [Sales] = SystemRoles.PlatformSales,
            [Support] = SystemRoles.PlatformSupport,
            [PartnerManager] = SystemRoles.PlatformPartnerManager,
        };

    /// <summary>
    /// Display name for a role code.
    /// </summary>
    public static string Name(string code) => code switch
    {
        SuperAdmin => "Super Admin",
        Finance => "Finance",
        Sales => "Sales",
        Support => "Support",
        PartnerManager => "Partner Manager",
        _ => code ?? "",
    };
}
