using System.Security.Claims;

using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Ops;

/// <summary>
/// A grievance's CONTACT CHANNEL, so a grievance a person files reaches
/// its tenant, who is responsible for it.
/// </summary>
public sealed record GrievanceContact(
    Guid TenantId,
    string Name,
    string Designation,
    string? Email,
    string? Phone,
    GrievanceContactSource Source)
{
    /// <summary>
    /// Whether THE TENANT nominated this person. False for the platform's
    /// fallback.
    /// </summary>
    public bool Nominated => Source == GrievanceContactSource.Tenant;
}
