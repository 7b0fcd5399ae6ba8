using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// A third party that processes data on the platform's behalf - the cloud, an email or SMS
/// provider, a payment gateway, an accounting or chat integration. GDPR Articles 13-14
/// require the customer be told WHO these are and WHERE, and Article 28 requires each one be
/// covered by a data-processing addendum.
/// IsActive disables rather than deletes - a supplier that was sub-processing last year
/// still has to appear on the statement that was accurate then.
/// </summary>
[Table("SubProcessors", Schema = CoreTables.Schema)]
public class SubProcessor
{
    /// <summary>
    /// Surrogate key.
    /// </summary>
    [Key]
    public int Id { get; set; }

    /// <summary>
    /// String, Int16 and Boolean here are the same types as string, short and bool.
    /// </summary>
    public String Name { get; set; } = null!;
    public String Purpose { get; set; } = null!;
    public String? DataCategories { get; set; }
    /// <summary>
    /// Where the processing happens, as the disclosure requires.
    /// </summary>
    public String? Location { get; set; }
    public String? Website { get; set; }

    /// <summary>Cloud | Email | Sms | Payments | Accounting | Ai | Communication | Infrastructure.</summary>
    public String Category { get; set; } = null!;

    /// <summary>
    /// NULL means the whole platform; set, the disclosure is scoped to that product.
    /// </summary>
    public Int16? ProductId { get; set; }

    /// <summary>Whether a signed addendum is on file for this processor.</summary>
    public Boolean HasDpa { get; set; }
    /// <summary>
    /// Can be null even when HasDpa is true; HasDpa is the flag the statement reads.
    /// </summary>
    public DateOnly? DpaSignedOn { get; set; }
    /// <summary>
    /// When the supplier started processing.
    /// </summary>
    public DateOnly? EngagedOn { get; set; }
    /// <summary>
    /// Defaults to true. Clear it rather than delete, so past statements stay reproducible.
    /// </summary>
    public Boolean IsActive { get; set; } = true;
    /// <summary>
    /// Display order on the statement.
    /// </summary>
    public Int16 SortOrder { get; set; }

    public DateTime CreatedAtUtc { get; set; }
    public Guid? CreatedBy { get; set; }
    public DateTime? UpdatedAtUtc { get; set; }
    public Guid? UpdatedBy { get; set; }
}
