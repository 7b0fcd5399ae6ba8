using Alnotra.Core.Common.Results;
using Alnotra.Ops.Contracts;

namespace Alnotra.Admin.Services;

/// <summary>
/// Staff edit of a product's account (commercial) credentials through the
/// ops gateway.
/// </summary>
public sealed class ProductAdminService(IOpsGateway gw)
{
    /// <summary>
    /// The gateway type argument omits the element names. They are compile-time only, so callers
    /// still read Result and Errors.
    /// </summary>
    public Task<(ActionResult Result, Dictionary<string, string> Errors)> UpdateAsync(StaffActor actor, short productId, ProductForm form, CancellationToken ct = default) =>
        gw.CallAsync<(ActionResult, Dictionary<string, string>)>("ProductAdminService.UpdateAsync", true, [productId, form],ct);
}
