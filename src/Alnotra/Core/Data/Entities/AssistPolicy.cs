using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// The remembered consent decision. TenantId null = the whole organisation; set = just
/// that product. Revocable: remove the row and the action returns to asking.
/// </summary>
[Table("AssistPolicies", Schema = CoreTables.Schema)]
public class AssistPolicy
{
    [Key]
    public Guid Id { get; set; }

    public Guid OrganisationId { get; set; }

    /// <summary>
    /// Null applies the policy to the whole organisation; set, to that one product.
    /// </summary>
    public Guid? TenantId { get; set; }

    /// <summary>
    /// Deleting the row returns the action to asking.
    /// </summary>
    public AssistConsentPolicy Policy { get; set; }

    public DateTime UpdatedAtUtc { get; set; }

    public Guid? UpdatedBy { get; set; }
}
