using System;

namespace Alnotra.Core.Data.Entities;

/// <summary>A product subsystem shown on the public status page.</summary>
public class StatusComponent
{
    /// <summary>
    /// Incidents list the components they affect by this Id, in ComponentIdsJson.
    /// </summary>
    public int Id { get; set; }
    public short? ProductId { get; set; }      // null = portal-wide
    public string Name { get; set; } = default!;
    /// <summary>
    /// A new component shows as Operational until changed.
    /// </summary>
    public Alnotra.Core.Common.Enums.ComponentStatus CurrentStatus { get; set; } = Alnotra.Core.Common.Enums.ComponentStatus.Operational;
    public string? HealthCheckUrl { get; set; }  // informational; no HEAD probe in v1
    /// <summary>
    /// Display order on the status page.
    /// </summary>
    public short SortOrder { get; set; }

    public DateTime CreatedAtUtc { get; set; }
    public Guid? CreatedBy { get; set; }
    public DateTime? UpdatedAtUtc { get; set; }
    public Guid? UpdatedBy { get; set; }
    public byte[] RowVer { get; set; } = default!;
}
