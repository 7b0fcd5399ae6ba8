/*
 * Gives the back office its messaging calls through an IOpsGateway: providers, templates and their
 * languages, test sends, per-workspace resolution, the send log and the monitor. The static Render
 * and SampleTokens build the editor's preview locally. SampleTokens fills each token with a given
 * or sample value; Render substitutes those values into the subject and body and caps the body for
 * its channel. MessagingProducts lists and picks a product through the static OpsGateway.Current,
 * and OnlineStoreAdmin routes online-store holds and platform switches through an injected
 * gateway.
 */
using Alnotra.Core.Common.Time;
using Alnotra.Core.Data.Entities;
using Alnotra.Core.Data.Plans;
using Alnotra.Ops.Contracts;

namespace Alnotra.Admin.Services;

/// <summary>Messaging providers, templates, log and monitor, routed through <see cref="IOpsGateway"/>.</summary>
public sealed class MessagingAdmin
{
    /// <summary>
    /// Every instance method of MessagingAdmin calls through this; the static Render and
    /// SampleTokens do not use it.
    /// </summary>
    private readonly IOpsGateway _gw;

    public MessagingAdmin(IOpsGateway gw)
    {
        _gw = gw;
    }

    public Task<ProvidersView> ProvidersAsync(CancellationToken ct = default)
        => _gw.CallAsync<ProvidersView>("MessagingAdmin.ProvidersAsync", false, [], ct);

    /// <summary>
    /// Sends the provider id with the wanted state, so the same call turns a provider on or off.
    /// </summary>
    public Task<ActionResult> SetProviderActiveAsync(StaffActor actor, int id, bool active, CancellationToken ct = default)
        => _gw.CallAsync<ActionResult>("MessagingAdmin.SetProviderActiveAsync", true, [id, active], ct);

    /// <summary>How one template resolves for one workspace.</summary>
    public Task<WorkspaceResolution> ResolveForWorkspaceAsync(int id, Guid tenantId, CancellationToken ct = default)
        => _gw.CallAsync<WorkspaceResolution>("MessagingAdmin.ResolveForWorkspaceAsync", true, [id, tenantId], ct);

    /// <summary>
    /// Both filters are optional and are sent as given, nulls included.
    /// </summary>
    public Task<IReadOnlyList<TemplateRow>> TemplatesAsync(string? search = null, short? productId = null, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<TemplateRow>>("MessagingAdmin.TemplatesAsync", false, [search, productId], ct);

    /// <summary>One template with its languages, for its editor.</summary>
    public Task<TemplateDetail?> TemplateAsync(int id, CancellationToken ct = default)
        => _gw.CallAsync<TemplateDetail?>("MessagingAdmin.TemplateAsync", false, [id], ct);

    /// <summary>Add a language to a template; the result comes back with the new template's id.</summary>
    public Task<(ActionResult result, int? newId)> AddTemplateLanguageAsync(StaffActor actor, int id, string languageCode,
        CancellationToken ct = default)
        => _gw.CallAsync<(ActionResult, int?)>("MessagingAdmin.AddTemplateLanguageAsync", true, [id, languageCode], ct);

    /// <summary>
    /// languageCode comes after ct in the signature but travels last in the argument array; newId
    /// is nullable beside the result.
    /// </summary>
    public Task<(ActionResult result, int? newId)> CreateTemplateAsync(StaffActor actor, short? productId, string code, string channel,
        string? subject, string body, string? category, bool isActive, CancellationToken ct = default, string? languageCode = null)
        => _gw.CallAsync<(ActionResult, int?)>("MessagingAdmin.CreateTemplateAsync", true,
            [productId, code, channel, subject, body, category, isActive, languageCode], ct);

    /// <summary>
    /// category defaults to null and is sent that way when omitted.
    /// </summary>
    public Task<ActionResult> UpdateTemplateAsync(StaffActor actor, int id, string? subject, string body, bool isActive,
        string? category = null, CancellationToken ct = default)
        => _gw.CallAsync<ActionResult>("MessagingAdmin.UpdateTemplateAsync", true, [id, subject, body, isActive, category], ct);

    public Task<IReadOnlyList<LanguageOption>> LanguagesAsync(CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<LanguageOption>>("MessagingAdmin.LanguagesAsync", false, [], ct);

    /// <summary>
    /// Sends the template id together with the token values.
    /// </summary>
    public Task<ActionResult> TestSendAsync(StaffActor actor, int id, IReadOnlyDictionary<string, string> tokens,
        CancellationToken ct = default)
        => _gw.CallAsync<ActionResult>("MessagingAdmin.TestSendAsync", true, [id, tokens], ct);

    /// <summary>
    /// Works like TestSendAsync, with the workspace id placed between the template id and the
    /// tokens.
    /// </summary>
    public Task<ActionResult> TestSendForWorkspaceAsync(StaffActor actor, int id, Guid tenantId,
        IReadOnlyDictionary<string, string> tokens, CancellationToken ct = default)
        => _gw.CallAsync<ActionResult>("MessagingAdmin.TestSendForWorkspaceAsync", true, [id, tenantId, tokens], ct);

    /// <summary>The workspaces of a product, for picking one to resolve or test against.</summary>
    public Task<IReadOnlyList<(Guid Id, string Name)>> WorkspacesForAsync(short? productId, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<(Guid, string)>>("MessagingAdmin.WorkspacesForAsync", false, [productId], ct);

    /// <summary>
    /// The filter is the only argument, and the rows come back as one Paged result.
    /// </summary>
    public Task<Paged<LogRow>> LogAsync(LogFilter f, CancellationToken ct = default)
        => _gw.CallAsync<Paged<LogRow>>("MessagingAdmin.LogAsync", true, [f], ct);

    public Task<MonitorView> MonitorAsync(CancellationToken ct = default)
        => _gw.CallAsync<MonitorView>("MessagingAdmin.MonitorAsync", false, [], ct);

    /// <summary>Render a template against sample values, for the editor's preview, with the channel's length limit.</summary>
    public static Preview Render(string channel, string? subject, string body,
        IReadOnlyDictionary<string, string> tokens)
    {
        // Renders the body first and collects the token names the renderer reports missing; only
        // this list reaches the Preview.
        var text = Alnotra.Messaging.Notifications.TemplateRenderer.Render(body, tokens, out var missing);
        // A null subject stays null instead of being rendered, and the subject's own missing-token
        // list is discarded.
        var subj = subject is null ? null : Alnotra.Messaging.Notifications.TemplateRenderer.Render(subject, tokens, out _);
        // The channel limit applies only to the body and only after substitution, so the length of
        // a sample value counts toward it.
        var capped = Alnotra.Messaging.Notifications.TemplateRenderer.ApplyChannelLimit(text, channel, out var truncated);
        // Preview receives the uncapped text.Length beside the capped text, so the editor has both
        // sizes.
        return new Preview(subj, capped, missing, truncated, text.Length);
    }

    /// <summary>Tokens the editor offers, each with a believable sample — an unknown token shows as itself in brackets
    /// rather than as nothing.</summary>
    public static Dictionary<string, string> SampleTokens(IEnumerable<string> tokens, Func<string, string?>? given = null)
    {
        // Ordinal keys keep token names case-sensitive, matching the case-sensitive switch below.
        var d = new Dictionary<string, string>(StringComparer.Ordinal);
        // A token listed twice is written twice, with the later value winning, so duplicates do
        // not throw.
        foreach (var t in tokens)
        {
            // With no given function, v is null and every token falls through to a sample value.
            var v = given?.Invoke(t);
            // A given value that is null, empty or whitespace is replaced. A known name takes its
            // fixed sample; any other name, for example "Amount", becomes "[Amount]". "When" and
            // "ChangedAt" take the current UTC time through Ist.Format, so their values change
            // between calls.
            d[t] = string.IsNullOrWhiteSpace(v) ? t switch
            {
                "Code" => "482913",
                "ExpiryMinutes" => "10",
                "ExpiryDays" => "7",
                "CustomerName" or "InvitedName" => "Rahul",
                "WorkspaceName" or "TenantName" or "OutletName" => "Spice Route Indore",
                "OrganisationName" => "Spice Route Foods",
                "RoleName" => "Manager",
                "OrderNumber" or "TokenNumber" => "A-104",
                "Link" or "ResetLink" => "https://id.sample-host.example/…",
                "Device" => "Chrome on Windows",
                "When" or "ChangedAt" => Ist.Format(DateTime.UtcNow),
                "Ip" => "203.0.113.24",
                _ => "[" + t + "]",
            } : v!;
        }
        return d;
    }

    /// <summary>The four channels templates and the log carry.</summary>
    public static readonly IReadOnlyList<string> TemplateChannels = ["SMS", "WhatsApp", "Email", "Push"];
}

/// <summary>The products messaging lists, with the platform itself as a choice.</summary>
public static class MessagingProducts
{
    /// <summary>
    /// The platform's own choice has a null id, which Pick's id comparison never matches; it is
    /// found only by a key or code match, or as the fallback when it sits first in the list.
    /// </summary>
    public static readonly ProductChoice Alnotra = new(null, "OAS", "Alnotra");

    /// <summary>
    /// The class is static, so it reaches the gateway through OpsGateway.Current instead of an
    /// injected one.
    /// </summary>
    public static Task<IReadOnlyList<ProductChoice>> ListAsync(object db, CancellationToken ct = default)
        => OpsGateway.Current.CallAsync<IReadOnlyList<ProductChoice>>("MessagingProducts.ListAsync", false, [], ct);

    /// <summary>The choice whose key, code or id matches the query; the first choice when the query is blank or matches none.</summary>
    public static ProductChoice Pick(IReadOnlyList<ProductChoice> choices, string? query) =>
        string.IsNullOrWhiteSpace(query) ? choices[0]
        : choices.FirstOrDefault(c => string.Equals(c.Key, query.Trim(), StringComparison.OrdinalIgnoreCase)
            || string.Equals(c.Code, query.Trim(), StringComparison.OrdinalIgnoreCase)
            || (c.Id?.ToString(System.Globalization.CultureInfo.InvariantCulture) == query.Trim())) ?? choices[0];
}

/// <summary>The online-store holds and platform switches, routed through <see cref="IOpsGateway"/>.</summary>
public sealed class OnlineStoreAdmin
{
    private readonly IOpsGateway _gw;

    public OnlineStoreAdmin(IOpsGateway gw)
    {
        _gw = gw;
    }

    /// <summary>
    /// The result is a nullable short, so callers must handle a product code that yields no id.
    /// </summary>
    public Task<short?> ProductIdAsync(string productCode, CancellationToken ct = default)
        => _gw.CallAsync<short?>("OnlineStoreAdmin.ProductIdAsync", false, [productCode], ct);

    public Task<bool> CanHoldAsync(string role, CancellationToken ct = default)
        => _gw.CallAsync<bool>("OnlineStoreAdmin.CanHoldAsync", false, [], ct);

    public Task<bool> CanSwitchPlatformAsync(string role, CancellationToken ct = default)
        => _gw.CallAsync<bool>("OnlineStoreAdmin.CanSwitchPlatformAsync", false, [], ct);

    /// <summary>
    /// Looks up the state by product code and capability, the same pair that
    /// RequestPlatformSwitchAsync sends.
    /// </summary>
    public Task<PlatformSwitchState> PlatformStateAsync(string productCode, string capability, CancellationToken ct = default)
        => _gw.CallAsync<PlatformSwitchState>("OnlineStoreAdmin.PlatformStateAsync", false, [productCode, capability], ct);

    /// <summary>Release a workspace's hold on this product.</summary>
    public Task<ActionResult> ReleaseAsync(StaffActor actor, Guid tenantId, string note, CancellationToken ct = default)
        => _gw.CallAsync<ActionResult>("OnlineStoreAdmin.ReleaseAsync", true, [tenantId, note], ct);

    /// <summary>Hold a workspace's service of this product, optionally until a date.</summary>
    public Task<ActionResult> HoldAsync(StaffActor actor, Guid tenantId, string reason, DateOnly? until, CancellationToken ct = default)
        => _gw.CallAsync<ActionResult>("OnlineStoreAdmin.HoldAsync", true, [tenantId, reason, until], ct);

    /// <summary>Ask to turn a platform capability on or off.</summary>
    public Task<ActionResult> RequestPlatformSwitchAsync(StaffActor actor, string productCode, string capability, bool turnOff, string reason, CancellationToken ct = default)
        => _gw.CallAsync<ActionResult>("OnlineStoreAdmin.RequestPlatformSwitchAsync", true, [productCode, capability, turnOff, reason], ct);

    /// <summary>
    /// The result is nullable, so callers must handle a workspace that has no panel.
    /// </summary>
    public Task<OnlineStorePanel?> PanelAsync(Guid tenantId, CancellationToken ct = default)
        => _gw.CallAsync<OnlineStorePanel?>("OnlineStoreAdmin.PanelAsync", false, [tenantId], ct);
}
