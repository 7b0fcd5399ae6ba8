// A stand-in for the Alnotra server, for development only; not the product.
using Alnotra.Core.Common.Enums;

namespace Alnotra.Stubs.AlnotraServer;

/// <summary>The seed's partner firms as businesses to sign in to, and who works in each.</summary>
public static class Firms
{
    public static void Enter(Seed seed, Registry registry)
    {
        foreach (var firm in seed.Firms)
        {
            registry.Tenants.Add(new Tenant
            {
                Id = firm.TenantId,
                Name = firm.Name,
                OrganisationName = firm.OrganisationName,
                Status = StatusName(firm.Status),
                CanEnter = CanEnter(firm.Status),
            });
            foreach (var staff in firm.Staff)
                registry.Memberships.Add(new Membership
                {
                    AccountId = staff.Account,
                    TenantId = firm.TenantId,
                    Role = staff.Role,
                    Active = staff.Status != "Released",
                });
        }
    }

    /// <summary>A firm's status as the workspace list shows it.</summary>
    public static string StatusName(PartnerStatus status) => status switch
    {
        PartnerStatus.PreOnboarded => "Onboarding",
        PartnerStatus.ActionRequired => "Changes needed",
        PartnerStatus.PendingHqCheck => "With Alnotra for checks",
        _ => status.ToString(),
    };

    /// <summary>A firm that is stopped or gone cannot be entered; one still onboarding can.</summary>
    public static bool CanEnter(PartnerStatus status) =>
        status is not (PartnerStatus.Suspended or PartnerStatus.Terminated or PartnerStatus.Rejected or PartnerStatus.Decertified);
}
