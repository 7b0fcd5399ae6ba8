using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// Acceptance of the Data Processing Agreement with a customer organisation under GDPR
/// Article 28. The record shows that it was accepted, what was accepted (the Version), and
/// who accepted it. Append-only - a new version does not overwrite the old row, so every
/// acceptance stays resolvable to the exact text accepted.
/// </summary>
[Table("DpaAcceptances", Schema = CoreTables.Schema)]
public class DpaAcceptance
{
    [Key]
    public Guid Id { get; set; }

    /// <summary>
    /// One organisation can hold many rows, at least one for each version it accepted.
    /// </summary>
    public Guid OrganisationId { get; set; }

    /// <summary>The version of the agreement that was on screen.</summary>
    public String Version { get; set; } = null!;

    /// <summary>Who pressed accept - the organisation's person.</summary>
    public Guid AcceptedBy { get; set; }

    /// <summary>The name they typed. A click alone is not evidence a named person clicked it.</summary>
    public String AcceptedName { get; set; } = null!;

    /// <summary>
    /// Together with Version and AcceptedName, this is the evidence of acceptance.
    /// </summary>
    public DateTime AcceptedAtUtc { get; set; }

    /// <summary>
    /// Optional.
    /// </summary>
    public String? IpAddress { get; set; }
}
