using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// Where an alert goes: an email address, an SMS number, or a webhook URL.
/// </summary>
[Table("AlertSinks", Schema = CoreTables.Schema)]
public class AlertSink
{
    [Key]
    public int Id { get; set; }

    public string Name { get; set; } = null!;
    public AlertSinkKind Kind { get; set; }
    /// <summary>
    /// An address, a number or a URL, according to Kind.
    /// </summary>
    public string Target { get; set; } = null!;

    /// <summary>Protected at rest.</summary>
    public string? SecretProtected { get; set; }

    /// <summary>
    /// Defaults to 2. Alerts below this severity are not sent to the sink.
    /// </summary>
    public byte MinSeverity { get; set; } = 2;
    public bool IsActive { get; set; } = true;
    public DateTime? LastSentAtUtc { get; set; }
    /// <summary>
    /// Null after a successful send, or before any send.
    /// </summary>
    public string? LastError { get; set; }
    public DateTime CreatedAtUtc { get; set; }
    public Guid? CreatedBy { get; set; }
}
