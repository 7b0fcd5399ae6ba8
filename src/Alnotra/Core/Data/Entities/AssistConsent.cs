using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// A CUSTOMER grant: scoped + time-boxed, audited, revocable. ORGANISATION-scoped.
/// ScopeCode "" = core product only.
/// </summary>
[Table("AssistConsents", Schema = CoreTables.Schema)]
public class AssistConsent
{
    [Key]
    public Guid Id { get; set; }

    /// <summary>
    /// The grant belongs to the organisation. TenantId narrows it to one product, and null leaves
    /// it organisation-wide.
    /// </summary>
    public Guid OrganisationId { get; set; }

    /// <summary>WHICH product of the customer this covers.</summary>
    public Guid? TenantId { get; set; }

    /// <summary>The "Product:scope" pairs. "" is the core product scope.</summary>
    public string ScopeCode { get; set; } = null!;

    /// <summary>Extra permission codes on top of the scope.</summary>
    public string? ExtraPermissions { get; set; }

    public Guid GrantedBy { get; set; }

    /// <summary>Allow write actions too (otherwise read-only).</summary>
    public bool AllowWrite { get; set; }

    public string? Note { get; set; }

    /// <summary>
    /// The consent holds from here until ExpiresAtUtc unless revoked first.
    /// </summary>
    public DateTime GrantedAtUtc { get; set; }

    /// <summary>Time-boxed.</summary>
    public DateTime ExpiresAtUtc { get; set; }

    /// <summary>
    /// Null while not revoked, and set together with RevokedBy. Expiry still ends the grant without
    /// it.
    /// </summary>
    public DateTime? RevokedAtUtc { get; set; }

    public Guid? RevokedBy { get; set; }
}
