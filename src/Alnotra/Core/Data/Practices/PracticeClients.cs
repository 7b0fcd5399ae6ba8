using Alnotra.Core.Data.Tenancy;

namespace Alnotra.Core.Data.Practices;

/// <summary>Input for creating a PM-owned practice, PAID engagement, and child client.</summary>
public sealed record PracticeClientInput(
    OnboardOrganisation Organisation,
    PracticeClientOwner Owner,
    string DisplayName,
    string? Slug = null,
    int? CityId = null,
    string? Plan = null,
    string? Payer = null,
    string? Level = null);

/// <summary>Practice-owned client summary read by the PM portal.</summary>
public sealed record PracticeClientView(
    Guid TenantId,
    string Workspace,
    string Product,
    string Status,
    Guid PracticeId,
    Guid EngagementId,
    string EngagementStatus,
    string Level,
    Guid OwnerUserId,
    string? OwnerName,
    string? OwnerPhone,
    string? Payer,
    bool Accepted,
    DateTime? AcceptedAtUtc,
    Guid CreatedBy,
    DateTime CreatedAtUtc,
    DateTime? RemindedAtUtc);

/// <summary>Issued client invitation credentials. The caller must notify the owner out of band.</summary>
public sealed record PracticeClientInvite(
    PracticeClientView Client,
    Guid InvitationId,
    string Token,
    DateTime ExpiresAtUtc);
