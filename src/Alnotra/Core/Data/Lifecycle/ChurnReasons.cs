namespace Alnotra.Core.Data.Lifecycle;

using System.Text.Json;
using Alnotra.Core.Data.Entities;

/// <summary>The cancellation-survey reason codes — the Lifecycle domain's own state.</summary>
public sealed record ChurnReasonRow(
    int Id,
    short? ProductId,
    string? Product,
    string Code,
    string Label,
    bool AsksCompetitor,
    short SortOrder,
    bool IsActive);

/// <summary>A data export as the API sees it — no archive bytes, no storage layout.</summary>
public sealed record ExportRow(
    System.Guid Id,
    System.Guid OrganisationId,
    System.Guid? TenantId,
    string Scope,
    System.Guid? OffboardingId,
    TenantExportStatus Status,
    System.DateTime RequestedAtUtc,
    System.DateTime? ProductDeadlineUtc,
    System.DateTime? ReadyAtUtc,
    System.DateTime? ExpiresAtUtc,
    long? SizeBytes,
    int DownloadCount,
    int ProductFiles,
    int Workspaces,
    string? Error)
{
    /// <summary>
    /// True for a ready export whose retention has not yet run out.
    /// </summary>
    public bool Downloadable(System.DateTime nowUtc) =>
        Status == TenantExportStatus.Ready && ExpiresAtUtc is { } expires && expires > nowUtc;
}

/// <summary>One entry read back out of a package archive.</summary>
public sealed record ExportDownload(
    System.Guid ExportId,
    System.Guid OrganisationId,
    System.Guid? TenantId,
    string FileName,
    JsonElement Content);

/// <summary>
/// The counts one pass over the export queue produced.
/// </summary>
public sealed record PackageRunResult(int Built, int Assembled, int Expired, int Failed);
