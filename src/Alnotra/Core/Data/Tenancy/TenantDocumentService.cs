namespace Alnotra.Core.Data.Tenancy;

using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

/// <summary>
/// Read-only wrapper over the ops gateway. Every call passes writes: false and the tenant id as its
/// only argument. Each call is routed by its literal name string, so renaming a method does not
/// change what is called.
/// </summary>
public sealed class TenantDocumentService
{
    /// The EntityOwnership entity type a tenant's document records
    /// carry; the same string on every tenant document.
    public const string FileOwnerType = "TenantDocument";

    /// <summary>
    /// The only dependency. All three queries are forwarded through it rather than read locally.
    /// </summary>
    private readonly IOpsGateway _gw;
    public TenantDocumentService(IOpsGateway gw) => _gw = gw;

    /// The tenant's kept document versions, newest first.
    public Task<IReadOnlyList<DocumentRow>> ForTenantAsync(
        Guid tenantId, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<DocumentRow>>(
            "TenantDocumentService.ForTenantAsync", false, args: [tenantId], ct: ct);

    /// Documents a kind requires that the tenant has not supplied.
    public Task<IReadOnlyList<MissingDocument>> MissingAsync(
        Guid tenantId, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<MissingDocument>>(
            "TenantDocumentService.MissingAsync", false, args: [tenantId], ct: ct);

    /// Kinds on the tenant's business profile.
    public Task<IReadOnlyList<DocumentType>> TypesForTenantAsync(
        Guid tenantId, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<DocumentType>>(
            "TenantDocumentService.TypesForTenantAsync", false, args: [tenantId], ct: ct);
}
