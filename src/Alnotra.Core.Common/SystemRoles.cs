namespace Alnotra.Core.Common;

using System;

/// <summary>
/// Strongly typed handles for the dbo.Roles rows the seed creates for every
/// template-owned system role. Each Guid is fixed, so these handles always agree
/// with what is in the database.
/// </summary>
public static class SystemRoles
{
    /// <summary>PlatformSuperAdmin / platform-super-admin (PlatformControl): every permission, control-plane scope.</summary>
    public static readonly Guid PlatformSuperAdmin = new("b0a30d30-9101-5076-b9ce-73086f010130");

    /// <summary>PlatformFinance / platform-finance (Billing): manage plans, tax, invoices on the control plane.</summary>
    public static readonly Guid PlatformFinance = new("3454b70e-f11c-53b9-903f-153db358ef78");

    /// <summary>PlatformSales / platform-sales (Tenancy): create and manage tenants on the control plane.</summary>
    public static readonly Guid PlatformSales = new("0afdee96-c288-58d3-b2f1-44c9f3a340be");

    /// <summary>PlatformSupport / platform-support (PlatformControl): view control-plane data, no governance.</summary>
    public static readonly Guid PlatformSupport = new("6b78d323-1502-5ecb-b82b-6679403aa245");

    /// <summary>PlatformPartnerManager / platform-partner-manager (Tenancy): manage partners, enrollments and shared agents.</summary>
    public static readonly Guid PlatformPartnerManager = new("67a02479-b9ad-5e42-a251-cc3efb3e82f5");

    /// <summary>TenantOwner / tenant-owner (Tenancy): owns its tenant; rank 100 so it outranks TenantAdmin and can assign it.</summary>
    public static readonly Guid TenantOwner = new("982fe415-dbe7-5264-97c9-f94fb759613a");

    /// <summary>TenantAdmin / tenant-admin (Tenancy): every tenant-tier admin permission on its own tenant.</summary>
    public static readonly Guid TenantAdmin = new("468c7a61-7f6a-55e7-9763-d460d6f57408");

    /// <summary>TenantFinance / tenant-finance (Billing): tenant-tier billing slice (plans, subscriptions, invoices, payments).</summary>
    public static readonly Guid TenantFinance = new("0ddf086a-e5de-57b3-85e3-8a912b47cac9");

    /// <summary>TenantMember / tenant-member (Identity): lowest-rank starter role, view-only identity access.</summary>
    public static readonly Guid TenantMember = new("dc15ed55-b4a3-5df7-aaa7-4c05a364b582");

    /// <summary>PartnerPartnerOwner / partner-partner-owner (Tenancy): owns the partner org; sub-tenant and agent-access governance.</summary>
    public static readonly Guid PartnerPartnerOwner = new("f5856101-adba-58bf-a62d-dfc45bced191");

    /// <summary>PartnerPartnerStaff / partner-partner-staff (Tenancy): partner staff, can view partner users but not manage them.</summary>
    public static readonly Guid PartnerPartnerStaff = new("7f25956e-9115-5db7-a0c2-cc9d15ef3de0");
}
