using Alnotra.Core.Common.Results;
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;


namespace Alnotra.Core.Data.Lifecycle;


/// <summary>
/// Client-side shell: each call is forwarded through the Ops gateway by its literal "Type.Method"
/// name, so renaming a C# method here does not change which remote operation is called.
/// </summary>
public sealed class TenantDataPackageService
{
    /// <summary>
    /// Public constants, so other code can match on these exact string values.
    /// </summary>
    public const string RequestedEvent = "tenant.export_requested";
    public const string OwnerType = "TenantExport";

    private readonly IOpsGateway _gw;

    public TenantDataPackageService(IOpsGateway gw) { _gw = gw; }

    /// <summary>The most recent packages. With no tenant, across all of the organisation — the operator's queue.</summary>
    public Task<IReadOnlyList<ExportRow>> ListAsync(Guid organisationId, Guid? tenantId = null, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<ExportRow>>("TenantDataPackageService.ListAsync", false, new object?[] { tenantId }, ct);


    /// <summary>Export the tenant's data — hands off to Ops.</summary>
    public Task<Result<TenantExport>> RequestAsync(Guid organisationId, Guid? tenantId, Guid? offboardingId,
        Guid? by, CancellationToken ct = default)
        => _gw.CallAsync<Result<TenantExport>>("TenantDataPackageService.RequestAsync", true, new object?[] { tenantId, offboardingId }, ct);
}
