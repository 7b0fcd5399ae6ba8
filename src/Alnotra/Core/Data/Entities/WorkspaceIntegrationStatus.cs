using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// One integration's current state. Each product reports its own integrations
/// (Accounts reports Zoho, for example).
/// </summary>
[Table("WorkspaceIntegrationStatus", Schema = CoreTables.Schema)]
public class WorkspaceIntegrationStatus
{
    /// <summary>
    /// Surrogate key only. Reports match a row on IntegrationCode together with UnitCode, within a
    /// tenant and product.
    /// </summary>
    [Key]
    public long Id { get; set; }

    public Guid TenantId { get; set; }
    public short ProductId { get; set; }

    /// <summary>Stable, product-local code — the upsert key.</summary>
    public string IntegrationCode { get; set; } = null!;

    /// <summary>
    /// Which unit OWNS this row. Part of the key: two products can each declare a "zoho",
    /// and one connection can carry independent syncs. '' = unscoped.
    /// </summary>
    public string UnitCode { get; set; } = "";

    public string IntegrationType { get; set; } = null!;
    public string? Provider { get; set; }
    public IntegrationState Status { get; set; }
    /// <summary>
    /// Null while the integration has never synced.
    /// </summary>
    public DateTime? LastSyncAtUtc { get; set; }
    public string? Detail { get; set; }
    /// <summary>
    /// Distinct from UpdatedAtUtc: this dates the current Status, so it shows how long that state
    /// has held.
    /// </summary>
    public DateTime StatusChangedAtUtc { get; set; }
    public DateTime CreatedAtUtc { get; set; }
    public DateTime UpdatedAtUtc { get; set; }
}
