using Alnotra.Core.Data;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Tenancy;

/// <summary>One <c>SignupReview</c> row for the compliance worklist: the risk reasons as a list, plus the
/// minted tenant's identity and the organisation's display name/legal code.</summary>
public sealed record SignupReviewRow(
    Guid Id, Guid TenantId, string Workspace, string Slug, string? Product,
    Guid OrganisationId, string OrganisationCode, string? OrganisationName,
    string? Email, string? Phone, string? IpAddress,
    int RiskScore, IReadOnlyList<string> Reasons,
    SignupReviewStatus Status, DateTime CreatedAtUtc, DateTime? ExpiresAtUtc,
    string? ReviewedByName, DateTime? ReviewedAtUtc, string? ReviewNote);
