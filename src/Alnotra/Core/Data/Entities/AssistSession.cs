using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// A timed read-only-or-write view into a customer's workspace by a PARTNER AGENT (distinct
/// from ImpersonationSession).
/// </summary>
[Table("AssistSessions", Schema = CoreTables.Schema)]
public class AssistSession
{
    [Key]
    public Guid Id { get; set; }

    /// <summary>
    /// The consent this session runs under.
    /// </summary>
    public Guid ConsentId { get; set; }

    public Guid PartnerId { get; set; }

    public Guid OrganisationId { get; set; }

    /// <summary>
    /// The partner agent viewing the workspace.
    /// </summary>
    public Guid UserId { get; set; }

    /// <summary>The one scope this session covers.</summary>
    public string ScopeCode { get; set; } = null!;

    /// <summary>
    /// Defaults to ReadOnly.
    /// </summary>
    public AssistMode Mode { get; set; } = AssistMode.ReadOnly;

    public string? Reason { get; set; }

    /// <summary>A write awaiting approval.</summary>
    public Guid? ApprovalRequestId { get; set; }

    public DateTime StartedAtUtc { get; set; }

    /// <summary>
    /// The planned end. EndedAtUtc records a manual close before it.
    /// </summary>
    public DateTime EndsAtUtc { get; set; }

    /// <summary>The manual end — an early close.</summary>
    public DateTime? EndedAtUtc { get; set; }
}
