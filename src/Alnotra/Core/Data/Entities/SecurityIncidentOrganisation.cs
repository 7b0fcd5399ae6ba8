using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// One organisation an incident reached, and the moment that organisation was told. One
/// incident spans many organisations and one organisation can be reached by many incidents,
/// so this is a join with a date on it rather than a list on either side.
///
/// "Affected" is a fact about the incident; "notified" is a fact about a specific customer,
/// and two customers under one incident can be told at different times, so that date cannot
/// live on the parent.
/// </summary>
[Table("SecurityIncidentOrganisations", Schema = CoreTables.Schema)]
public class SecurityIncidentOrganisation
{
    /// <summary>
    /// IncidentId with OrganisationId identifies one row; an organisation appears once per
    /// incident.
    /// </summary>
    public Int32 IncidentId { get; set; }

    public Guid OrganisationId { get; set; }

    /// <summary>Null until they have actually been told - affected first, notified second.</summary>
    public DateTime? NotifiedAtUtc { get; set; }

    /// <summary>Null when the count is not yet established for this customer alone.</summary>
    public Int32? RecordCount { get; set; }

    /// <summary>
    /// Optional note about this organisation's part in the incident.
    /// </summary>
    public String? Note { get; set; }
}
