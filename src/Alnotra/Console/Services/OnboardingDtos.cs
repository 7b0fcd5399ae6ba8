using Alnotra.Core.Common.Enums;
using SignupSource = Alnotra.Core.Common.Enums.SignupSource;
using StartMode = Alnotra.Core.Data.Entities.StartMode;

namespace Alnotra.Console.Services;

// ==========================================================================
// Onboarding orchestrator I/O.
//
// An OnboardingRequest is composed from structured parts (organisation,
// owner, workspace, start choice and optional extras); the outcome is
// reported back as an OnboardingResponse.
// ==========================================================================

/// <summary>
/// Workspace intent captured by the wizard — which product the new workspace is
/// for, plus display name / slug / city / size.
/// </summary>
public sealed record WorkspaceInput(
    string ProductCode,
    string DisplayName,
    string Slug,
    int? CityId,
    int? Size);

/// <summary>
/// Which plan the new tenant starts on and how it starts.
/// </summary>
/// <param name="PlanCode">Plan code the new tenant should land on.</param>
/// <param name="PlanId">Plan id.</param>
/// <param name="Cycle">Billing cycle the user picked.</param>
/// <param name="Mode">Trial / Freemium.</param>
/// <param name="CouponCode">Optional promo code.</param>
public sealed record StartChoice(
    string? PlanCode = null,
    int? PlanId = null,
    BillingCycle? Cycle = null,
    StartMode Mode = StartMode.Trial,
    string? CouponCode = null);

/// <summary>
/// Only Organisation, Owner and Workspace are required. Source defaults to Marketing, and the other
/// members default to null. A null Start is not the same as new StartChoice(): the latter carries
/// Mode Trial and no plan, code, cycle or coupon. Being a record, two requests compare equal only
/// when every nested part does too.
/// </summary>
public sealed record OnboardingRequest(
    OrganisationInput Organisation,
    OwnerInput Owner,
    WorkspaceInput Workspace,
    SignupSource Source = SignupSource.Marketing,
    string? ReferralCode = null,
    StartChoice? Start = null,
    OnboardingExtras? Extras = null);

/// <summary>
/// Cross-cutting fields the signup wizard collects that don't belong on
/// <see cref="OrganisationInput"/>, <see cref="OwnerInput"/> or
/// <see cref="WorkspaceInput"/>. Kept as a single optional bag so callers
/// can pass <c>null</c>.
/// </summary>
/// <param name="ClientIp">IP address of the signing-up client.</param>
/// <param name="TimeZone">
/// IANA TZ, e.g. <c>Asia/Kolkata</c> / <c>Asia/Dubai</c> / <c>America/New_York</c>.
/// </param>
/// <param name="Locale">BCP-47, e.g. <c>en-IN</c> / <c>en-GB</c> / <c>es-MX</c>.</param>
/// <param name="BillingCountry">ISO-3166-1 alpha-2.</param>
/// <param name="BillingCurrency">Three-letter currency code.</param>
/// <param name="BusinessEmailVerified">
/// True when the user proved ownership of their business email.
/// </param>
public sealed record OnboardingExtras(
    string? ClientIp = null,
    string? TimeZone = null,
    string? Locale = null,
    string? BillingCountry = null,
    string? BillingCurrency = null,
    bool BusinessEmailVerified = false);

/// <summary>
/// Reports the created organisation and tenant by both Guid and readable code or slug, alongside
/// the owner's user id and the tenant's resulting Status.
/// </summary>
public sealed record OnboardingResponse(
    Guid OrganisationId,
    string OrganisationCode,
    Guid TenantId,
    string Slug,
    Guid OwnerUserId,
    bool OwnerIsNew,
    Alnotra.Core.Common.Enums.TenantStatus Status);
