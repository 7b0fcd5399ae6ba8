using Alnotra.Core.Common.Enums;

namespace Alnotra.Console.Services;

/// <summary>Response shape for a successful workspace provisioning: the new organisation and tenant, the tenant's slug and its current status.</summary>
public sealed record AddWorkspaceResponse(
    Guid OrganisationId,
    Guid TenantId,
    string Slug,
    TenantStatus Status);
