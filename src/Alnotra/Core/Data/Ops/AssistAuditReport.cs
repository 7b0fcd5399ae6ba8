namespace Alnotra.Core.Data.Ops;

/// <summary>
///     Read-only report of remote-assist sessions + an optional consent-vs-write cross-check.
/// </summary>
/// <param name="Sessions">Total assist sessions in the window.</param>
/// <param name="AverageMinutes">Mean session duration in minutes (ended sessions).</param>
/// <param name="Workspaces">Distinct workspaces touched.</param>
/// <param name="ReadOnly">Sessions with no capability grants — pure support.</param>
/// <param name="WriteCapable">Sessions with at least one capability grant.</param>
/// <param name="Writes">Audited writes recorded while a session was active.</param>
/// <param name="WithoutConsent">Sessions with at least one write without consent.</param>
/// <param name="WritesWithoutConsent">Total audited writes recorded without consent.</param>
/// <param name="PartnerSessions">Sessions where the actor was on the partner side.</param>
/// <param name="ByActor">Per-actor rollup.</param>
/// <param name="Rows">Per-session rows.</param>
public sealed record AssistAuditReport(
    int Sessions,
    double AverageMinutes,
    int Workspaces,
    int ReadOnly,
    int WriteCapable,
    int Writes,
    int WithoutConsent,
    int WritesWithoutConsent,
    int PartnerSessions,
    IReadOnlyList<AssistAuditActor> ByActor,
    IReadOnlyList<AssistAuditSession> Rows);
