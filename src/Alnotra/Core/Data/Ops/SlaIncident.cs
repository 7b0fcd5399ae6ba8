/*
 * Immutable positional record of one incident: reference, title, impact, start, optional
 * resolution time and a minute count.
 */
namespace Alnotra.Core.Data.Ops;

public sealed record SlaIncident(
    string Reference,
    string Title,
    Alnotra.Core.Common.Enums.IncidentImpact Impact,
    DateTime StartedAtUtc,
    DateTime? ResolvedAtUtc,
    int MinutesCounted);
