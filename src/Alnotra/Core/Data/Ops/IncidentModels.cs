/*
 * Immutable records for security incident data: named deadlines with overdue and due-soon flags,
 * an incident view bundling its deadlines and organisations, incident input fields, and
 * per-organisation rows with summary counts.
 */
namespace Alnotra.Core.Data.Ops;

using Alnotra.Core.Data.Entities;

public sealed record IncidentDeadline(string Name, DateTime? DueUtc, DateTime? DoneUtc,
    bool Overdue, bool DueSoon);

public sealed record SecurityIncidentView(SecurityIncident Incident, IReadOnlyList<IncidentDeadline> Deadlines,
    IReadOnlyList<(Guid OrganisationId, string Name, DateTime? NotifiedAtUtc)> Organisations);

/// <summary>
/// Severity is a byte, so it holds 0 to 255, and this record enforces no narrower range.
/// </summary>
public sealed record IncidentInput(string Title, string? Description, byte Severity,
    bool IsPersonalDataBreach, int? AffectedRecords, DateTime DetectedAtUtc);

public sealed record AffectedOrganisationRow(Guid OrganisationId, string? Code, string? Name,
    int? RecordCount, string? Note, DateTime? NotifiedAtUtc);

public sealed record AffectedSummary(int Organisations, int RecordsKnown, int Unknown,
    int Notified, IReadOnlyList<AffectedOrganisationRow> Rows);
