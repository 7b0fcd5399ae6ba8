using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// A breach of the promise, and the credit owed for it. Actioning goes through Accounts'
/// own credit machinery; no commercial-value write path stands here.
/// </summary>
[Table("SlaCredits", Schema = CoreTables.Schema)]
public class SlaCredit
{
    /// <summary>
    /// Surrogate key.
    /// </summary>
    [Key]
    public long Id { get; set; }

    /// <summary>The customer organisation.</summary>
    public Guid OrganisationId { get; set; }

    public short ProductId { get; set; }
    /// <summary>
    /// 'yyyy-MM', the same form as SlaUptime.Month.
    /// </summary>
    public string Month { get; set; } = null!;

    /// <summary>What was measured, and what was promised - both kept, so the credit is explainable.</summary>
    public decimal UptimePercent { get; set; }
    /// <summary>
    /// Both percents are copied at recording, so a later change to the plan's promise does not
    /// rewrite this credit.
    /// </summary>
    public decimal TargetPercent { get; set; }
    public decimal CreditPercent { get; set; }

    /// <summary>The amount the credit was measured against.</summary>
    public decimal BaseAmount { get; set; }

    /// <summary>BaseAmount × CreditPercent ÷ 100, computed at recording.</summary>
    public decimal CreditAmount { get; set; }

    /// <summary>
    /// Lifecycle of this credit row only. 'Reversed' is derived at read time from the linked
    /// tenant credit, never written to this column.
    /// </summary>
    public SlaCreditStatus Status { get; set; }

    /// <summary>The Accounts tenant-credit record this became, once actioned.</summary>
    public Guid? TenantCreditId { get; set; }

    /// <summary>
    /// Optional.
    /// </summary>
    public string? Note { get; set; }

    /// <summary>
    /// The recording instant, when CreditAmount was computed.
    /// </summary>
    public DateTime CreatedAtUtc { get; set; }
}
