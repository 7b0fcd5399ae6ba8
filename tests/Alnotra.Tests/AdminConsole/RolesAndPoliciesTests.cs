/*
 * Checks the admin policy table against the staff role codes, and checks console role ranking and
 * names. The first test finds every policy by reflection over AdminPolicies' public constants, so
 * a new constant without a Roles entry fails here.
 */
using System.Reflection;
using Alnotra.Admin.Security;
using Alnotra.Console.Security;

namespace Alnotra.Tests.AdminConsole;

public class RolesAndPoliciesTests
{
    [Fact]
    public void Every_admin_policy_has_an_entry_and_admits_super_admin_only_by_exact_code()
    {
        var policies = typeof(AdminPolicies).GetFields(BindingFlags.Public | BindingFlags.Static)
            .Where(f => f.IsLiteral).Select(f => (string)f.GetRawConstantValue()!).ToList();
        // Adding or removing a policy constant means updating this count.
        Assert.Equal(28, policies.Count);
        foreach (var policy in policies)
        {
            Assert.True(AdminPolicies.Roles.ContainsKey(policy), policy);
            Assert.True(AdminPolicies.Allows(policy, StaffRoles.SuperAdmin), policy);
            // Roles are matched by exact code, so the string SuperAdmin, which is not the
            // StaffRoles.SuperAdmin code, is refused, and so is a null role.
            Assert.False(AdminPolicies.Allows(policy, "SuperAdmin"), policy);
            Assert.False(AdminPolicies.Allows(policy, null), policy);
        }
        Assert.False(AdminPolicies.Allows("admin.nowhere", StaffRoles.SuperAdmin));

        // Partner managers reach three pages only; support reaches delivery but not billing.
        Assert.Equal(new[] { AdminPolicies.Staff, AdminPolicies.Reports, AdminPolicies.Partners }.Order(),
            policies.Where(p => AdminPolicies.Allows(p, StaffRoles.PartnerManager)).Order());
        Assert.True(AdminPolicies.Allows(AdminPolicies.MessageDelivery, StaffRoles.Support));
        Assert.False(AdminPolicies.Allows(AdminPolicies.MessageBilling, StaffRoles.Support));
        Assert.True(AdminPolicies.Allows(AdminPolicies.Cases, StaffRoles.Sales));
        Assert.False(AdminPolicies.Allows(AdminPolicies.CaseSettings, StaffRoles.Sales));
    }

    [Fact]
    public void Staff_roles_carry_ids_and_names_and_console_roles_rank()
    {
        foreach (var code in StaffRoles.All)
        {
            // Every role code has a non-empty id and a display name that differs from the code.
            Assert.NotEqual(Guid.Empty, StaffRoles.Ids[code]);
            Assert.NotEqual(code, StaffRoles.Name(code));
        }
        // No two roles share an id, and an unknown code comes back as its own name.
        Assert.Equal(StaffRoles.All.Count, StaffRoles.Ids.Values.Distinct().Count());
        Assert.Equal("Partner Manager", StaffRoles.Name(StaffRoles.PartnerManager));
        Assert.Equal("auditor", StaffRoles.Name("auditor"));

        // Rank is case-sensitive: Owner and the empty string both rank 0, below member at 1.
        Assert.Equal([4, 3, 2, 1, 0, 0],
            new[] { "owner", "admin", "finance", "member", "Owner", "" }.Select(ConsoleRoles.Rank));
        // Owner can't be invited, and every invitable role has a positive rank.
        Assert.DoesNotContain(ConsoleRoles.Owner, ConsoleRoles.Invitable);
        Assert.All(ConsoleRoles.Invitable, r => Assert.True(ConsoleRoles.Rank(r) > 0));
        Assert.Equal("Finance", ConsoleRoles.Name("finance"));
        Assert.Equal("Guest", ConsoleRoles.Name("Guest"));
        // Admin may manage; finance and null may not.
        Assert.True(ConsolePolicies.CanManage("admin"));
        Assert.False(ConsolePolicies.CanManage("finance"));
        Assert.False(ConsolePolicies.CanManage(null));
    }
}
