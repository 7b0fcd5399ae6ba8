namespace Alnotra.Messaging.Entities;

/// <summary>Projected tenant: either the organisation itself or a region beneath it.</summary>
public class Tenant
{
    public Guid TenantId { get; set; }
    public string Name { get; set; } = null!;
    public bool IsActive { get; set; }
    /// <summary>
    /// Non-nullable here, unlike the optional ProductId on most messaging rows.
    /// </summary>
    public short ProductId { get; set; }
    public Guid OrganisationId { get; set; }

    /// <summary>Display-only operational address. Account email remains identity-owned.</summary>
    public string? ContactEmail { get; set; }
}
