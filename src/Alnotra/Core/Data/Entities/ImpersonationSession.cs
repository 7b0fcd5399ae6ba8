using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// A logged, time-boxed, optionally read-only view of one workspace.
/// </summary>
[Table("ImpersonationSessions", Schema = CoreTables.Schema)]
public class ImpersonationSession
{
    /// <summary>
    /// A logged, time-boxed view of one workspace by a staff user. It is read-only unless ReadOnly
    /// is cleared.
    /// </summary>
    [Key]
    public Guid Id { get; set; }

    public Guid StaffUserId { get; set; }

    public Guid TenantId { get; set; }

    /// <summary>
    /// Optional. A session can be opened on the workspace without naming one user in it.
    /// </summary>
    public Guid? TargetUserId { get; set; }

    public string? Reason { get; set; }

    /// <summary>
    /// Defaults to true, so a session created without setting it cannot write.
    /// </summary>
    public bool ReadOnly { get; set; } = true;

    public Guid? CaseId { get; set; }

    public DateTime StartedAtUtc { get; set; }

    public DateTime ExpiresAtUtc { get; set; }

    /// <summary>
    /// Null until the session is ended. ExpiresAtUtc still bounds it on its own.
    /// </summary>
    public DateTime? EndedAtUtc { get; set; }

    public Guid? ConsentId { get; set; }

    public Guid? ApprovalId { get; set; }

    /// <summary>
    /// Defaults to ViewAs.
    /// </summary>
    public ImpersonationMode Mode { get; set; } = ImpersonationMode.ViewAs;

    /// <summary>The product the agent viewed the customer's workspace in.</summary>
    public short? ProductId { get; set; }

    /// <summary>"Product:scope" the agent was assisting in. Null = core product scopes only.</summary>
    public string? Scope { get; set; }

    /// <summary>Extra permission codes the agent acted with.</summary>
    public string? ExtraPermissions { get; set; }

    /// <summary>The customer request this session acted on.</summary>
    public Guid? ConsentRequestId { get; set; }
}
