using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// A security incident and, for a personal data breach, the notification deadlines owed to
/// the regulator and to the affected people. The deadlines are computed when the incident is
/// logged and do not move afterwards, so they can serve as evidence.
/// IsPersonalDataBreach is the switch that drives the clocks: an incident of another kind
/// (an outage, a compromised build) is tracked here and closed without ever starting them.
/// </summary>
[Table("SecurityIncidents", Schema = CoreTables.Schema)]
public class SecurityIncident
{
    /// <summary>
    /// Surrogate key. Reference is what notices cite.
    /// </summary>
    [Key]
    public Int32 Id { get; set; }

    /// <summary>
    /// The reference a notice is filed under.
    /// </summary>
    public String Reference { get; set; } = null!;

    public String Title { get; set; } = null!;

    public String Description { get; set; } = null!;

    /// <summary>1=Low, 2=Medium, 3=High, 4=Critical.</summary>
    public Byte Severity { get; set; }

    /// <summary>The switch for the notification clocks.</summary>
    public Boolean IsPersonalDataBreach { get; set; }

    /// <summary>Null while the extent is still being established.</summary>
    public Int32? AffectedRecords { get; set; }

    public DateTime DetectedAtUtc { get; set; }

    /// <summary>
    /// Null while not yet contained.
    /// </summary>
    public DateTime? ContainedAtUtc { get; set; }

    /// <summary>
    /// Deadline for notifying the board; fixed once computed.
    /// </summary>
    public DateTime? BoardDueAtUtc { get; set; }

    /// <summary>
    /// Null until the board is told. Comparing it with BoardDueAtUtc shows whether the deadline was
    /// met.
    /// </summary>
    public DateTime? BoardNotifiedAtUtc { get; set; }

    /// <summary>Deadline for notifying the affected people; fixed once computed.</summary>
    public DateTime? PrincipalsDueAtUtc { get; set; }

    /// <summary>
    /// Null until the affected people are told. Compare it with PrincipalsDueAtUtc.
    /// </summary>
    public DateTime? PrincipalsNotifiedAtUtc { get; set; }

    /// <summary>
    /// Deadline for the CERT-In report; fixed once computed.
    /// </summary>
    public DateTime? CertInDueAtUtc { get; set; }

    /// <summary>
    /// Null until the CERT-In report is made. Compare it with CertInDueAtUtc.
    /// </summary>
    public DateTime? CertInNotifiedAtUtc { get; set; }

    /// <summary>
    /// Null while the incident is open.
    /// </summary>
    public DateTime? ClosedAtUtc { get; set; }

    /// <summary>
    /// Null until the root cause is established.
    /// </summary>
    public String? RootCause { get; set; }

    /// <summary>
    /// Defaults to Open.
    /// </summary>
    public SecurityIncidentStatus Status { get; set; } = SecurityIncidentStatus.Open;

    /// <summary>
    /// When the incident was logged: the point the deadlines were computed at, distinct from
    /// DetectedAtUtc.
    /// </summary>
    public DateTime CreatedAtUtc { get; set; }

    public Guid? CreatedBy { get; set; }

    public DateTime? UpdatedAtUtc { get; set; }

    public Guid? UpdatedBy { get; set; }
}
