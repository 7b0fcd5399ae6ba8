using System;
using System.Collections.Generic;
using System.Linq;

namespace Alnotra.Admin.Security;

/// <summary>
/// Admin page → permitted-role map. The single place that says
/// which staff role may view each page. Matches the design doc
/// permission table; the Identity registry grants the
/// same role set at the API layer.
/// </summary>
public static class AdminPolicies
{
    /// <summary>
    /// Every name here must also be a key in Roles: Allows returns false for a policy missing from
    /// the map, so a new constant without an entry denies every role. Staff and Reports copy
    /// StaffRoles.All, so a role added there gains both pages with no further edit.
    /// </summary>
    public const string Staff = "admin.staff";
    /// <summary>
    /// Super Admin is listed explicitly in every entry because no role passes implicitly; a new
    /// entry that leaves it out shuts Super Admin out of that page.
    /// </summary>
    public const string Tenants = "admin.tenants";
    public const string Users = "admin.users";
    public const string Products = "admin.products";
    public const string StaffSettings = "admin.staff-settings";
    public const string MessageLog = "admin.message-log";
    public const string Templates = "admin.templates";
    public const string Providers = "admin.providers";
    public const string Audit = "admin.audit";
    public const string Platform = "admin.platform";
    public const string Plans = "admin.plans";
    public const string Flags = "admin.flags";
    public const string Billing = "admin.billing";
    public const string Content = "admin.content";
    public const string Privacy = "admin.privacy";
    public const string MessageRules = "admin.message-rules";
    /// <summary>
    /// Cases admits Sales while CaseSettings does not, so sales staff can search cases but cannot
    /// change the category and type setup.
    /// </summary>
    public const string Cases = "admin.cases";
    public const string Reports = "admin.reports";
    public const string Coupons = "admin.coupons";
    /// <summary>
    /// Partners is one of only three pages open to PartnerManager, with Staff and Reports; every
    /// other entry denies that role.
    /// </summary>
    public const string Partners = "admin.partners";
    public const string OpsStatus = "admin.ops-status";
    public const string Leads = "admin.leads";
    public const string CaseSettings = "admin.case-settings";
    /// <summary>
    /// Allows reads only this map, so adding a role to the ViewAs entry is enough to extend view-as
    /// to it.
    /// </summary>
    public const string ViewAs = "admin.view-as";
    /// <summary>
    /// The message pages split by role: Support reaches the log and delivery settings but not
    /// billing, Finance reaches the log and billing but not delivery, and only Super Admin reaches
    /// all of them, including MessageRules.
    /// </summary>
    public const string MessageBilling = "admin.message-billing";
    public const string MessageDelivery = "admin.message-delivery";

    // The Operations console — finance ops hub (summary + quick
    // actions).
    public const string Ops = "admin.ops";

    // The Website admin module — platform-website curation. Sales
    // prepares presentation (testimonials), SuperAdmin owns FAQs,
    // Support gets read-only visibility.
    public const string Website = "admin.website";

    /// <summary>
    /// Permitted role codes per policy, as declared. A role code that
    /// Identity does not grant is denied regardless of this map — the
    /// live grant check runs first and this is catalog metadata.
    /// Staff admin pages are open to every granted staff role;
    /// exact role narrowing is page-specific below.
    /// </summary>
    public static readonly IReadOnlyDictionary<string, string[]> Roles =
        new Dictionary<string, string[]>
        {
            [Staff] = StaffRoles.All.ToArray(),
            [Tenants] = [StaffRoles.SuperAdmin, StaffRoles.Sales,
                         StaffRoles.Support, StaffRoles.Finance],
            [Users] = [StaffRoles.SuperAdmin, StaffRoles.Support],
            [Products] = [StaffRoles.SuperAdmin],
            [StaffSettings] = [StaffRoles.SuperAdmin],
            [MessageLog] = [StaffRoles.SuperAdmin, StaffRoles.Support,
                            StaffRoles.Finance],
            [Templates] = [StaffRoles.SuperAdmin, StaffRoles.Support],
            [Providers] = [StaffRoles.SuperAdmin],
            [Audit] = [StaffRoles.SuperAdmin, StaffRoles.Support],
            [Platform] = [StaffRoles.SuperAdmin],
            [Plans] = [StaffRoles.SuperAdmin, StaffRoles.Finance],
            [Flags] = [StaffRoles.SuperAdmin],
            [Billing] = [StaffRoles.SuperAdmin, StaffRoles.Finance],
            [Content] = [StaffRoles.SuperAdmin, StaffRoles.Support],
            [Privacy] = [StaffRoles.SuperAdmin, StaffRoles.Support],
            [MessageRules] = [StaffRoles.SuperAdmin],
            // Case search is open to Super Admin, Support and Sales.
            // Case settings stay in the operational domain so sales keeps
            // search/customer-care visibility but does not manage the
            // service catalog.
            [Cases] = [StaffRoles.SuperAdmin, StaffRoles.Support,
                       StaffRoles.Sales],
            // Case category / type settings — the operational source for
            // self-serve case submission. Super Admin and Support only;
            // sales and partner managers do not manage this.
            [CaseSettings] = [StaffRoles.SuperAdmin,
                              StaffRoles.Support],
            // Leads enter the platform through the public website (or
            // later phone). Sales and Super Admin only — support
            // works CRM cases, partner managers work partners.
            [Leads] = [StaffRoles.SuperAdmin, StaffRoles.Sales],
            // Ops status: read-only platform health snapshot.
            // Principal operator + support tier. Sales / finance
            // are out of scope (this is engineering-flavoured).
            [OpsStatus] = [StaffRoles.SuperAdmin,
                           StaffRoles.Support],
            // Partners: day-to-day Partner Managers and finance; Super
            // Admin oversight. Sales has no partner surface.
            [Partners] = [StaffRoles.SuperAdmin,
                          StaffRoles.PartnerManager,
                          StaffRoles.Finance],
            // Coupons: Super Admin owns the pool; Finance governs the
            // campaign's money rail; Sales runs it.
            [Coupons] = [StaffRoles.SuperAdmin, StaffRoles.Finance,
                         StaffRoles.Sales],
            // Reports are pure analytics over the canonical models.
            [Reports] = StaffRoles.All.ToArray(),
            // View-as: single-use stepped helper authorization for
            // supporting tenant users. Super Admin + Support
            // tier only. Widening to Sales / Partner / Finance would
            // create a phishing target without a matching help
            // workflow.
            [ViewAs] = [StaffRoles.SuperAdmin, StaffRoles.Support],
            // Message Billing: rate matrix view + balance
            // adjustments. Super Admin and Finance only.
            [MessageBilling] = [StaffRoles.SuperAdmin, StaffRoles.Finance],
            // Message Delivery Settings: per-template delivery
            // policies. Super Admin and Support only.
            [MessageDelivery] = [StaffRoles.SuperAdmin, StaffRoles.Support],
            // Ops Console — finance ops hub. Super Admin owns every
            // capability; Support gets visibility for incident triage;
            // Finance reads org balance + webhook counts. Sales is out
            // of scope — not in the ops chain.
            [Ops] = [StaffRoles.SuperAdmin, StaffRoles.Support, StaffRoles.Finance],
            // Website — Sales authors presentation (testimonials),
            // SuperAdmin owns canonical FAQs, Support gets read-only
            // visibility into both lists for support-team
            // conversation context.
            [Website] = [StaffRoles.SuperAdmin, StaffRoles.Sales, StaffRoles.Support],
        };

    /// <summary>
    /// Whether the role is permitted by the policy; false for a null
    /// role or an unknown policy.
    /// </summary>
    public static bool Allows(string policy, string? role) =>
        role is not null
        && Roles.TryGetValue(policy, out var roles)
        && roles.Contains(role);
}
