namespace Alnotra.Core.Data.Entities;

/// <summary>
/// One organisation's hand on a beta product's shared switch (Migration 8). The product is every
/// tenant of one module — a manual 25-tenant group in BeamLog today, a
/// single opted-in organisation anywhere. Not a row here means outside the
/// group; the path is consulted only while ProductRelease.FlagKey holds.
/// AddedBy is NULL for the deploy-time seed.
/// </summary>
public class ProductBetaOrganisation
{
    /// <summary>
    /// ProductId and OrganisationId together make up the membership. Removing the row takes the
    /// organisation out of the beta group.
    /// </summary>
    public short ProductId { get; set; }
    public Guid OrganisationId { get; set; }
    public string? Note { get; set; }
    public Guid? AddedBy { get; set; }
    public DateTime AddedAtUtc { get; set; }
}
