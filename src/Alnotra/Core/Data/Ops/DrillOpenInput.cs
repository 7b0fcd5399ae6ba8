using Alnotra.Core.Data.Entities;
namespace Alnotra.Core.Data.Ops;
/// <summary>A restore drill to record.</summary>
public sealed record DrillOpenInput(DrillKind Kind, string Target, DateTime BackupPointUtc, string BackupReference,
    Guid? TenantId, DateTime? StartedAtUtc, string? Notes);
