using Alnotra.Console.Security;
using Alnotra.Core.Data.Plans;
using Alnotra.Ops.Contracts;

namespace Alnotra.Console.Services;

/// <summary>
/// Workspace services, settings and add-on purchasing, each forwarded to the Ops
/// gateway under its own operation name.
/// </summary>
public sealed class ConsoleServices
{
    /// <summary>
    /// Each call names its gateway operation by a "Class.Method" string. Renaming a C# method does
    /// not rename the operation, so change the string separately.
    /// </summary>
    private readonly IOpsGateway _gw;
    public ConsoleServices(IOpsGateway gw) => _gw = gw;

    // ---- permissions

    /// <summary>Roles that may file an add-on request: owner, admin and finance.</summary>
    public static bool CanRequest(string role) =>
        role == "owner" || role == "admin" || role == "finance";

    /// <summary>Buying follows the billing change rule.</summary>
    public static bool CanBuy(string role) => ConsoleBilling.CanChange(role);

    /// <summary>Editing settings follows the manage policy.</summary>
    public static bool CanEditSettings(string role) => ConsolePolicies.CanManage(role);

    // ---- settings

    public Task<ActionResult> SetSettingAsync(ConsoleActor actor, Guid tenantId, string code,
        string? value, bool clear, CancellationToken ct = default) =>
        _gw.CallAsync<ActionResult>("ConsoleServices.SetSettingAsync", true,
            new object[] { tenantId, code, value!, clear }, ct);

    // ---- purchasing (gateway-backed)

    public Task<ActionResult> RequestAsync(ConsoleActor actor, Guid tenantId, int addOnId,
        int quantity, string? note, CancellationToken ct = default) =>
        _gw.CallAsync<ActionResult>("ConsoleServices.RequestAsync", true,
            new object[] { tenantId, addOnId, quantity, note! }, ct);

    /// <summary>
    /// Unlike RequestAsync this sends no note. The array holds exactly three values in this fixed
    /// order: tenant, add-on, quantity.
    /// </summary>
    public Task<ActionResult> ChangeAsync(ConsoleActor actor, Guid tenantId, int addOnId,
        int quantity, CancellationToken ct = default) =>
        _gw.CallAsync<ActionResult>("ConsoleServices.ChangeAsync", true,
            new object[] { tenantId, addOnId, quantity }, ct);

    /// <summary>Cancels a request that is still open.</summary>
    public Task<ActionResult> CancelRequestAsync(ConsoleActor actor, Guid tenantId,
        Guid requestId, CancellationToken ct = default) =>
        _gw.CallAsync<ActionResult>("ConsoleServices.CancelRequestAsync", true,
            new object[] { tenantId, requestId }, ct);

    // ---- reads

    /// <summary>What the workspace owns.</summary>
    public Task<WorkspaceServices> ServicesAsync(ConsoleActor actor, Guid tenantId,
        CancellationToken ct) =>
        _gw.CallAsync<WorkspaceServices>("ConsoleServices.ServicesAsync", false,
            new object[] { tenantId }, ct);

    public Task<WorkspaceSettingsView> SettingsAsync(ConsoleActor actor, Guid tenantId,
        CancellationToken ct) =>
        _gw.CallAsync<WorkspaceSettingsView>("ConsoleServices.SettingsAsync", true,
            new object[] { tenantId }, ct);

    /// <summary>What buying or changing a quantity would cost.</summary>
    public Task<(AddOnQuote Quote, string Quantity)> QuoteAsync(ConsoleActor actor, Guid tenantId,
        int addOnId, int quantity, CancellationToken ct) =>
        _gw.CallAsync<(AddOnQuote, string)>("ConsoleServices.QuoteAsync", false,
            new object[] { tenantId, addOnId, quantity }, ct);
}
