/*
 * Declares two positional records for assist audit reporting: one row per assist session with its
 * scope, timing, outcome and counts, and one row of per-actor totals.
 */
namespace Alnotra.Core.Data.Ops;

/// <summary>
/// Being a record, two rows with equal field values compare equal; EndedAtUtc, TenantId and
/// ProductId are nullable, so a row can have no end time, tenant or product.
/// </summary>
public sealed record AssistAuditSession(
    Guid Id,
    AssistActorKind ActorKind,
    Guid ActorUserId,
    string Actor,
    string PartnerName,
    Guid? TenantId,
    string Workspace,
    string Organisation,
    short? ProductId,
    string Product,
    string Mode,
    bool ReadOnly,
    string Reason,
    DateTime StartedAtUtc,
    DateTime ExpiresAtUtc,
    DateTime? EndedAtUtc,
    AssistOutcome Outcome,
    double DurationMinutes,
    int Writes,
    int AuditRows,
    bool WithoutConsent,
    string ApprovedBy);

/// <summary>
/// ReadOnly and WriteCapable are separate counts, and WritesWithoutConsent is held apart from
/// Writes.
/// </summary>
public sealed record AssistAuditActor(
    AssistActorKind ActorKind,
    Guid ActorUserId,
    string Actor,
    string PartnerName,
    int Sessions,
    double AverageMinutes,
    int Workspaces,
    int ReadOnly,
    int WriteCapable,
    int Writes,
    int WithoutConsent,
    int WritesWithoutConsent);
