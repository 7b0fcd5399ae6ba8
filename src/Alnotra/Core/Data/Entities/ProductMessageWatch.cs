using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// A watch on a message a product sent that the tenant can read - one row per linked
/// message, followed until it is closed.
/// </summary>
[Table("ProductMessageWatches", Schema = CoreTables.Schema)]
public class ProductMessageWatch
{
    /// <summary>
    /// One watch per linked log row.
    /// </summary>
    public long NotificationLogId { get; set; }

    /// <summary>Denormalised from the linked log row, so the page reads without a join.</summary>
    public Guid TenantId { get; set; }
    public short ProductId { get; set; }

    /// <summary>The reporting client. Nullable: arriving without it is a finding, not a break.</summary>
    public Guid? ApiClientId { get; set; }

    /// <summary>The status the message announced.</summary>
    public string? AnnouncedStatus { get; set; }

    public DateTime CreatedAtUtc { get; set; }

    /// <summary>When the watch was closed.</summary>
    public DateTime? ClosedAtUtc { get; set; }
}
