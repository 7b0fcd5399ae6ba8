/*
 * Immutable records for Master Admin's reach lists: rows for workspaces and for firms, with
 * ReachPage bundling the business, firm and client lists together with paging values into one
 * result.
 */
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Practices;

/// <summary>Projection for Master Admin's workspaces-reach list.</summary>
public sealed record ReachableWorkspace(
    Guid TenantId,
    string Name,
    string? LegalName,
    string? Gstin,
    string? City,
    string Status,
    bool CanEnter,
    string AccessVia,
    string Role,
    string AccessLevel,
    Guid? PracticeId,
    string? PracticeName,
    Guid? EngagementId,
    DateTime? LastOpenedUtc);

/// <summary>Projection for Master Admin's firms-reach list.</summary>
public sealed record ReachablePractice(
    Guid PracticeId,
    string Name,
    string Code,
    string Role,
    bool Verified,
    int Clients);

/// <summary>
/// TotalClients is stored apart from Clients, so nothing in this record ties it to Clients.Count.
/// </summary>
public sealed record ReachPage(
    IReadOnlyList<ReachableWorkspace> Businesses,
    IReadOnlyList<ReachablePractice> Practices,
    IReadOnlyList<ReachableWorkspace> Clients,
    int TotalClients,
    int Page,
    int PageSize);
