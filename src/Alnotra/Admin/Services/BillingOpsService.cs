using System;
using System.Collections.Generic;
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Data.Billing;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Admin.Services;

/// <summary>Admin query filter for the Subscriptions grid. A record so Blazor parameter diffing works.</summary>
public sealed record SubscriptionFilter(short? ProductId = null, int? PlanId = null,
    SubscriptionStatus? Status = null, int? RenewWithinDays = null, string? Q = null,
    bool CancellingOnly = false, int Page = 1, int PageSize = 50);

/// <summary>One row of the admin Subscriptions grid. A record so Blazor parameter diffing works.</summary>
public sealed record SubscriptionListRow(Guid Id, Guid TenantId, string Tenant, string Slug,
    string ProductCode, string PlanCode, string PlanName, SubscriptionStatus Status, BillingCycle Cycle, decimal? Price,
    DateOnly PeriodStart, DateOnly PeriodEnd, DateOnly? TrialEndsOn, bool AutoRenew,
    bool CancelAtPeriodEnd, string? PendingPlan);

/// <summary>Editor row for the billing settings of a plan.</summary>
public sealed class PlanBillingForm
{
    public BillingCycle? DefaultCycle { get; set; }
    public int PublicSortOrder { get; set; }
    /// <summary>
    /// A freshly created form opts the plan in to both auto-suspension and self-serve purchase
    /// unless the editor clears them.
    /// </summary>
    public bool AutoSuspendOnNonPayment { get; set; } = true;
    public bool IsSelfServePurchasable { get; set; } = true;
}

/// <summary>Editor row for one charge of a plan.</summary>
public sealed class PlanChargeForm
{
    /// <summary>
    /// The null! only silences the nullable warning; Name stays null until the editor assigns it,
    /// so read it only after binding.
    /// </summary>
    public string Name { get; set; } = null!;
    public string? Description { get; set; }
    public decimal Amount { get; set; }
    public PlanChargeKind Kind { get; set; } = PlanChargeKind.OneOff;
    public bool PerUnit { get; set; }
    public string? WaivedOnCycles { get; set; }
    public short SortOrder { get; set; }
    public bool IsActive { get; set; } = true;
}

/// <summary>Editor row for a currency.</summary>
public sealed class CurrencyForm
{
    /// <summary>
    /// As with Name, the null! defaults here leave Code, Name and Symbol null until they are set.
    /// </summary>
    public string Code { get; set; } = null!;
    public string Name { get; set; } = null!;
    public string Symbol { get; set; } = null!;
    /// <summary>
    /// New currencies start with two decimal places; byte rules out negative values.
    /// </summary>
    public byte Decimals { get; set; } = 2;
    public string? Culture { get; set; }
    public short SortOrder { get; set; }
}

/// <summary>Editor row for a tax regime.</summary>
public sealed class TaxRegimeForm
{
    /// <summary>
    /// Code, CountryCode and Name start null despite their non-nullable types and must be filled
    /// before saving.
    /// </summary>
    public string Code { get; set; } = null!;
    public string CountryCode { get; set; } = null!;
    public string Name { get; set; } = null!;
    public string? TaxIdLabel { get; set; }
    public string? TaxId { get; set; }
    public string? Region { get; set; }
    public string? ServiceCode { get; set; }
    public decimal StandardRatePercent { get; set; }
    public string? InvoicePrefix { get; set; }
    public string? Notes { get; set; }
}

/// <summary>A plan with the charges, the per-currency charge prices and the catalogue currencies the editor needs.</summary>
public sealed record PlanBillingView(Plan Plan, IReadOnlyList<PlanCharge> Charges,
    IReadOnlyList<CurrencyPriceRow> ChargePrices, IReadOnlyList<string> Currencies);

/// <summary>Editor row for one dunning step.</summary>
public sealed class DunningStepForm
{
    public short DaysFromDue { get; set; }
    public DunningAction Action { get; set; } = DunningAction.Email;
    public string? TemplateCode { get; set; }
    public bool IsActive { get; set; } = true;
}

/// <summary>One edit of a plan's pricing shape: which fields stay sensible depend on <see cref="Model"/>.</summary>
public sealed class PricingForm
{
    public PricingModel Model { get; set; } = PricingModel.Flat;
    public int? UnitFeatureId { get; set; }
    public string? UnitLabel { get; set; }
    /// <summary>
    /// Unlike MinUnits and MaxUnits this cannot be null, so a form that never sets it reads as 0
    /// included units.
    /// </summary>
    public int IncludedUnits { get; set; }
    public int? MinUnits { get; set; }
    public int? MaxUnits { get; set; }
    public bool RenewOnLatest { get; set; } = true;
    public int? ApiRateLimitPerMinute { get; set; }
}
