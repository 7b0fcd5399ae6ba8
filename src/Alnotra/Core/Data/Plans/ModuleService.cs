using Alnotra.Core.Data;
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Plans;

/// <summary>Registered feature modules.</summary>
public sealed class ModuleService
{
    private readonly IOpsGateway _gw;
    /// <summary>
    /// Each call is forwarded under a literal operation name with its arguments in order, so
    /// renaming a method or reordering parameters here does not change the remote call.
    /// </summary>
    public ModuleService(IOpsGateway gw) { _gw = gw; }

    /// <summary>
    /// The registered feature modules of a product, keyed by module code; each value is
    /// (Name, category, product-index).
    /// </summary>
    public Task<IReadOnlyDictionary<int, (string Name, string Category, short ProductIndex)>>
        FeatureModulesAsync(short productId, CancellationToken ct = default) => _gw.CallAsync<IReadOnlyDictionary<int, (string Name, string Category, short ProductIndex)>>("ModuleService.FeatureModulesAsync", false, [productId], ct);
}
