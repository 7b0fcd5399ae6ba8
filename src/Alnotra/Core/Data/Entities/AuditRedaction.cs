using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// The redaction RECEIPT. When a stored line or field is shortened, the bytes behind the hash
/// are gone, so the hash can no longer prove the original. Every truncation and every
/// per-field clear lands a row HERE capturing the pre-redaction hash. The hash itself is
/// never rewritten.
/// </summary>
[Table("AuditRedactions", Schema = CoreTables.Schema)]
public class AuditRedaction
{
    /// <summary>
    /// One receipt per redaction, so an event redacted twice has two rows.
    /// </summary>
    [Key]
    public long Id { get; set; }

    /// <summary>The AuditEvent that was redacted.</summary>
    public long EventId { get; set; }

    /// <summary>The hash OF THE ORIGINAL line: the value verification will no longer find.
    /// The receipt is dated proof the original hashed to this.</summary>
    public string OriginalHash { get; set; } = null!;

    /// <summary>"line" for a truncation, or comma-separated field names for a per-field clear.</summary>
    public string Fields { get; set; } = null!;

    /// <summary>
    /// Optional.
    /// </summary>
    public string? Reason { get; set; }

    /// <summary>
    /// Null when no person is recorded.
    /// </summary>
    public Guid? RedactedBy { get; set; }

    /// <summary>
    /// Dates the receipt, making it dated proof of the original hash.
    /// </summary>
    public DateTime RedactedAtUtc { get; set; }
}
