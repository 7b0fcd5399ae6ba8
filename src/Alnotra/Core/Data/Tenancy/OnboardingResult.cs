using Alnotra.Core.Common;
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Tenancy;

/// <summary>
/// The new-user plan of a successful onboarding.
/// Slug and organisation code are returned so the caller can show the
/// tenant its sign-in address and the organisation without a second
/// lookup.
/// </summary>
/// <param name="Gstin">
/// The provisioning instruction's GSTIN when one was supplied at onboarding.
/// Null for a sign-in-led tenant or one the
/// instruction left out, so a caller showing the organisation's tax identity
/// without a second lookup can fall back to the organisation's own source of
/// truth.
/// </param>
/// <param name="DisplayName">
/// The instruction's display name when one was supplied; null otherwise.
/// </param>
public sealed record OnboardingResult(
    Guid OrganisationId,
    string OrganisationCode,
    Guid TenantId,
    string Slug,
    Guid OwnerUserId,
    bool OwnerIsNew,
    TenantStatus Status,
    short ProductId,
    string ProductCode,
    string LegalName,
    string? Gstin,
    string? DisplayName);
