using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// CATALOGUE ENTITY — a named, scoped slice of a customer's workspace that Assist reaches into.
///
/// Empty Code = "the core product scope".
/// </summary>
[Table("AssistScopes", Schema = CoreTables.Schema)]
public class AssistScope
{
    /// <summary>
    /// Surrogate key. ProductId with Code is unique, and null ProductId with an empty Code is the
    /// core product scope.
    /// </summary>
    [Key]
    public int Id { get; set; }

    /// <summary>NULL for the core product scope.</summary>
    public short? ProductId { get; set; }

    /// <summary>Stable, product-scoped, snake_case. Unique per product.</summary>
    public string Code { get; set; } = null!;

    public string Name { get; set; } = null!;

    public string? Description { get; set; }

    /// <summary>
    /// Verb[,Verb...] the product must grant for this scope.
    /// </summary>
    public string RequiredCapability { get; set; } = null!;

    /// <summary>
    /// The permission codes this scope unlocks. An empty set makes the scope inert.
    /// </summary>
    public string PermissionCodes { get; set; } = "";

    /// <summary>
    /// A partner's grant of this scope also needs the customer to have switched it on.
    /// False for the core product scope.
    /// </summary>
    public bool ExplicitConsent { get; set; }

    /// <summary>
    /// Defaults to true.
    /// </summary>
    public bool IsActive { get; set; } = true;

    public int SortOrder { get; set; }

    public DateTime UpdatedAtUtc { get; set; }
}
