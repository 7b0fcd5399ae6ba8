/*
 * Immutable records that carry one onboarding request: the command groups organisation, owner and
 * workspace details with optional start terms, extras and event data.
 */
using System;
using System.Collections.Generic;

namespace Alnotra.Core.Data.Tenancy
{
    public sealed record OnboardOwner(string FullName, string Phone, string Email);

    public sealed record OnboardWorkspace(
        string ProductCode,
        string DisplayName,
        string Slug,
        int? CityId,
        int? Size);

    /// <summary>
    /// With nothing set, a start is in Trial mode with no plan, cycle or coupon.
    /// </summary>
    public sealed record OnboardStart(
        string? PlanCode = null,
        int? PlanId = null,
        Alnotra.Core.Common.Enums.BillingCycle? Cycle = null,
        Alnotra.Core.Data.Entities.StartMode Mode = Alnotra.Core.Data.Entities.StartMode.Trial,
        string? CouponCode = null);

    /// <summary>
    /// Every field has a default, so an empty instance means no client context and an unverified
    /// business email.
    /// </summary>
    public sealed record OnboardExtras(
        string? ClientIp = null,
        string? TimeZone = null,
        string? Locale = null,
        string? BillingCountry = null,
        string? BillingCurrency = null,
        bool BusinessEmailVerified = false);

    /// <summary>
    /// Start and Extras may be left null; Source defaults to BusinessVault.
    /// </summary>
    public sealed record OnboardingCommand(
        OnboardOrganisation Organisation,
        OnboardOwner Owner,
        OnboardWorkspace Workspace,
        Alnotra.Core.Common.Enums.SignupSource Source = Alnotra.Core.Common.Enums.SignupSource.BusinessVault,
        string? ReferralCode = null,
        OnboardStart? Start = null,
        OnboardExtras? Extras = null,
        IReadOnlyDictionary<string, object?>? EventExtras = null);

    public sealed record OnboardingCaller(short? ProductId, bool ProductKey);
}
