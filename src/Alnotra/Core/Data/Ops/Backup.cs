using Alnotra.Core.Common.Results;
using Alnotra.Core.Data;
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Ops;

/// <summary>
/// Backup status across the fleet.
/// </summary>
public sealed class BackupService(IOpsGateway gw)
{
    /// <summary>What backups run, in operational order.</summary>
    public static readonly IReadOnlyList<string> Kinds = ["full", "diff", "log", "files", "snapshot"];

    /// <summary>The backup status.</summary>
    public async Task<BackupStatus> StatusAsync(CancellationToken ct = default)
        => await gw.CallAsync<BackupStatus>(nameof(BackupService)+"."+nameof(StatusAsync), false, Array.Empty<object?>(), ct);
}

/// <summary>
/// Compliance's records of the customer-data events. Read-only.
/// </summary>
public sealed class ComplianceRecordsService(IOpsGateway gw)
{
    /// <summary>The sub-processor categories.</summary>
    public static readonly IReadOnlyList<string> SubProcessorCategories =
        ["Hosting", "Database", "Messaging", "E-mail", "Payments", "Analytics", "Support", "Storage", "Other"];

    /// <summary>An incident severity by name, for the register.</summary>
    public static string SeverityName(byte s) => s switch { 1 => "Low", 2 => "Medium", 3 => "High", _ => "Critical" };

    /// <summary>Whom an incident concerns.</summary>
    public async Task<AffectedSummary?> AffectedAsync(int incidentId, CancellationToken ct = default)
        => await gw.CallAsync<AffectedSummary?>(nameof(ComplianceRecordsService)+"."+nameof(AffectedAsync), false, new object?[]{ incidentId }, ct);

    /// <summary>The record for an organisation code and its incidents, else null.</summary>
    public async Task<(Guid Id, string Name, IReadOnlyList<OrganisationIncidentRow> Rows)?> LookupAsync(string organisationCode, CancellationToken ct = default)
        => await gw.CallAsync<(Guid Id, string Name, IReadOnlyList<OrganisationIncidentRow> Rows)?>(nameof(ComplianceRecordsService)+"."+nameof(LookupAsync), false, new object?[]{ organisationCode }, ct);

    /// <summary>
    /// The privacy notice.
    /// </summary>
    public async Task<PrivacyNotice> NoticeAsync(CancellationToken ct = default)
        => await gw.CallAsync<PrivacyNotice>(nameof(ComplianceRecordsService)+"."+nameof(NoticeAsync), false, Array.Empty<object?>(), ct);

    /// <summary>Customer-data incidents that concern this organisation.</summary>
    public async Task<IReadOnlyList<TenantIncidentView>> IncidentsForOrganisationAsync(Guid organisationId, CancellationToken ct = default)
        => await gw.CallAsync<IReadOnlyList<TenantIncidentView>>(nameof(ComplianceRecordsService)+"."+nameof(IncidentsForOrganisationAsync), false, Array.Empty<object?>(), ct);
}
