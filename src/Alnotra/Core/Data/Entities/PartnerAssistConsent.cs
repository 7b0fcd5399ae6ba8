using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// A PARTNER'S standing grant of one scope on one ORGANISATION.
///
/// RENEWABLE: re-granting closes the open row and the NEW row stands, so the customer's
/// audit reads the CURRENT state and a partner's history shows the renewal.
/// </summary>
[Table("PartnerAssistConsents", Schema = CoreTables.Schema)]
public class PartnerAssistConsent
{
    [Key]
    public Guid Id { get; set; }

    /// <summary>
    /// Renewal closes the open row first, so a partner, organisation and scope have at most one row
    /// with RevokedAtUtc null.
    /// </summary>
    public Guid PartnerId { get; set; }

    public Guid OrganisationId { get; set; }

    public string ScopeCode { get; set; } = null!;

    public Guid GrantedBy { get; set; }

    public DateTime GrantedAtUtc { get; set; }

    /// <summary>
    /// A standing row still lapses at this instant.
    /// </summary>
    public DateTime ExpiresAtUtc { get; set; }

    public bool AllowWrite { get; set; }

    public string? Note { get; set; }

    /// <summary>The revocation instant (audit); null = standing.</summary>
    public DateTime? RevokedAtUtc { get; set; }

    /// <summary>
    /// Set together with RevokedAtUtc.
    /// </summary>
    public Guid? RevokedBy { get; set; }
}
