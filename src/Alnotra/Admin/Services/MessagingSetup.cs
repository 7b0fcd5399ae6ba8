using Alnotra.Messaging.Communication;
using Microsoft.AspNetCore.Http;
using Alnotra.Messaging.Contracts;
using Alnotra.Ops.Contracts;

namespace Alnotra.Admin.Services;

/// <summary>
/// The Messaging admin's state and actions. Product-scoped: every call names the catalog product
/// whose channels are being configured; tenant SMTP, transactional-email runbooks and prepaid
/// wallets stay tenant-scoped (support's work, not an operations product's).
///
/// Secret-holding actions accept raw input over this seam and never echo a ciphertext.
/// A saved secret shows as "On" forever after.
/// </summary>
public sealed class MessagingSetup
{
    /// <summary>The honest state the secret-holding actions show before the deployment has a key,
    /// mirroring Alnotra.Admin's CommunicationsSetup.NeedsKey.</summary>
    public const string NeedsKey = "This needs Encryption:Key in the admin's configuration (the same key the API and worker use).";

    /// <summary>
    /// Every public call forwards through this gateway. Apart from its constants, the class holds
    /// no other state.
    /// </summary>
    private readonly IOpsGateway _gw;

    /// <summary>
    /// The gateway is stored as given, with no null check, so a null gateway fails only at the
    /// first call.
    /// </summary>
    public MessagingSetup(IOpsGateway gw) => _gw = gw;

    /// <summary>
    /// The bool passed to CallAsync is false for these reads, while the save, set, remove and test
    /// calls pass true. Arguments travel in a positional object array, and the token is passed
    /// separately.
    /// </summary>
    public Task<PlatformGatewayAccountDto> GatewayAsync(short? productId, CancellationToken ct = default) => _gw.CallAsync<PlatformGatewayAccountDto>("MessagingSetup.GatewayAsync", false, new object?[] { productId }, ct);
    public Task<ReadinessView> ReadinessAsync(short? productId, CancellationToken ct = default) => _gw.CallAsync<ReadinessView>("MessagingSetup.ReadinessAsync", false, new object?[] { productId }, ct);
    /// <summary>The (tenant, product) declaration catalog plus the product's current templates.</summary>
    public Task<RegistryView> RegistryAsync(short? productId, CancellationToken ct = default) => _gw.CallAsync<RegistryView>("MessagingSetup.RegistryAsync#productId-ct", false, new object?[] { productId }, ct);
    /// <summary>
    /// Overloads get distinct operation names: the text after '#' lists that form's C# parameter
    /// names, so both RegistryAsync forms can be told apart. A method with a single form uses its
    /// bare name. Keep the suffix in step with the parameter list.
    /// </summary>
    public Task<RegistryView> RegistryAsync(short? productId, Guid? workspaceId, CancellationToken ct = default)
        => _gw.CallAsync<RegistryView>("MessagingSetup.RegistryAsync#productId-workspaceId-ct", false, new object?[] { productId, workspaceId }, ct);
    /// <summary>
    /// linkToken and workspaceId are forwarded alongside mappingId. The operation receives them in
    /// this array's order.
    /// </summary>
    public Task<ActionResult> RemoveRuleMediaAsync(StaffActor actor, int mappingId, string linkToken, Guid? workspaceId, CancellationToken ct = default)
        => _gw.CallAsync<ActionResult>("MessagingSetup.RemoveRuleMediaAsync", true, new object?[] { mappingId, linkToken, workspaceId }, ct);
    /// <summary>The (tenant, product) rule set plus the caller's active templates and declarations,
    /// the rule form's pickers.</summary>
    public Task<RulesView> RulesAsync(short? productId, CancellationToken ct = default) => _gw.CallAsync<RulesView>("MessagingSetup.RulesAsync#productId-ct", false, new object?[] { productId }, ct);
    /// <summary>
    /// This is the same read as the overload above, with workspaceId appended to the arguments to
    /// match the longer suffixed name.
    /// </summary>
    public Task<RulesView> RulesAsync(short? productId, Guid? workspaceId, CancellationToken ct = default) => _gw.CallAsync<RulesView>("MessagingSetup.RulesAsync#productId-workspaceId-ct", false, new object?[] { productId, workspaceId }, ct);
    /// <summary>Create or update a DLT template for a product.</summary>
    public Task<ActionResult> SaveDltAsync(StaffActor actor, short? productId, SaveDltTemplateRequest request, CancellationToken ct = default) => _gw.CallAsync<ActionResult>("MessagingSetup.SaveDltAsync#actor-productId-request-ct", true, new object?[] { productId, request }, ct);
    /// <summary>
    /// workspaceId sits between productId and request in both the signature and the array. The
    /// array order must follow the suffix, because the values are passed by position.
    /// </summary>
    public Task<ActionResult> SaveDltAsync(StaffActor actor, short? productId, Guid? workspaceId, SaveDltTemplateRequest request, CancellationToken ct = default) => _gw.CallAsync<ActionResult>("MessagingSetup.SaveDltAsync#actor-productId-workspaceId-request-ct", true, new object?[] { productId, workspaceId, request }, ct);
    /// <summary>Create, keep, or clear the product's gateway account.</summary>
    public Task<ActionResult> SaveGatewayAsync(StaffActor actor, short? productId, SavePlatformGatewayAccountRequest request, CancellationToken ct = default) => _gw.CallAsync<ActionResult>("MessagingSetup.SaveGatewayAsync", true, new object?[] { productId, request }, ct);
    /// <summary>Validate (save=false) or store the (tenant, product) rule. Validation runs the same
    /// resolve Coordination runs at the send, against the product's own templates.</summary>
    public Task<(ActionResult Result, MappingValidationDto? Validation)> SaveRuleAsync(StaffActor actor, short? productId, RuleForm form, bool save, CancellationToken ct = default)
        => _gw.CallAsync<(ActionResult Result, MappingValidationDto? Validation)>("MessagingSetup.SaveRuleAsync", true, new object?[] { productId, form, save }, ct);
    /// <summary>Record a template sender id (email From/Reply-To or sms) or a WhatsApp number, declaration-only.</summary>
    public Task<ActionResult> SaveSenderAsync(StaffActor actor, short? productId, string category, SaveSenderIdentityRequest request, CancellationToken ct = default) => _gw.CallAsync<ActionResult>("MessagingSetup.SaveSenderAsync", true, new object?[] { productId, category, request }, ct);
    /// <summary>SmtpHost empty leaves the SMTP off.</summary>
    public Task<ActionResult> SaveSmtpAsync(StaffActor actor, SaveSmtpAccountRequest request, CancellationToken ct = default) => _gw.CallAsync<ActionResult>("MessagingSetup.SaveSmtpAsync", true, new object?[] { request }, ct);
    /// <summary>Create or update a WhatsApp template declaration.</summary>
    public Task<ActionResult> SaveWhatsAppAsync(StaffActor actor, short? productId, SaveWhatsAppTemplateRequest request, CancellationToken ct = default) => _gw.CallAsync<ActionResult>("MessagingSetup.SaveWhatsAppAsync#actor-productId-request-ct", true, new object?[] { productId, request }, ct);
    /// <summary>
    /// This follows the same rule as the DLT overload: productId, then workspaceId, then request,
    /// in the order the suffix names them.
    /// </summary>
    public Task<ActionResult> SaveWhatsAppAsync(StaffActor actor, short? productId, Guid? workspaceId, SaveWhatsAppTemplateRequest request, CancellationToken ct = default) => _gw.CallAsync<ActionResult>("MessagingSetup.SaveWhatsAppAsync#actor-productId-workspaceId-request-ct", true, new object?[] { productId, workspaceId, request }, ct);
    /// <summary>Every non-withdrawn template's sender metadata and readiness fields.</summary>
    public Task<IReadOnlyList<SenderRow>> SendersAsync(short? productId, CancellationToken ct = default) => _gw.CallAsync<IReadOnlyList<SenderRow>>("MessagingSetup.SendersAsync", true, new object?[] { productId }, ct);
    /// <summary>Deactivate or reactivate a rule.</summary>
    public Task<ActionResult> SetRuleActiveAsync(StaffActor actor, int mappingId, bool active, CancellationToken ct = default) => _gw.CallAsync<ActionResult>("MessagingSetup.SetRuleActiveAsync#actor-mappingId-active-ct", true, new object?[] { mappingId, active }, ct);
    /// <summary>
    /// Here workspaceId comes last, after active, unlike the save calls, where it comes before the
    /// request.
    /// </summary>
    public Task<ActionResult> SetRuleActiveAsync(StaffActor actor, int mappingId, bool active, Guid? workspaceId, CancellationToken ct = default) => _gw.CallAsync<ActionResult>("MessagingSetup.SetRuleActiveAsync#actor-mappingId-active-workspaceId-ct", true, new object?[] { mappingId, active, workspaceId }, ct);
    /// <summary>Stores the rule's header media.</summary>
    public Task<ActionResult> SetRuleMediaAsync(StaffActor actor, int mappingId, IFormFile file, Guid? workspaceId, CancellationToken ct = default)
        => _gw.CallAsync<ActionResult>("MessagingSetup.SetRuleMediaAsync", true, new object?[] { mappingId, file, workspaceId }, ct);
    /// <summary>Withdraw or restore a template (a withdrawn one resolves for no send).</summary>
    public Task<ActionResult> SetTemplateWithdrawnAsync(StaffActor actor, int providerTemplateId, bool withdrawn, CancellationToken ct = default) => _gw.CallAsync<ActionResult>("MessagingSetup.SetTemplateWithdrawnAsync#actor-providerTemplateId-withdrawn-ct", true, new object?[] { providerTemplateId, withdrawn }, ct);

    /// <summary>
    /// workspaceId is appended after withdrawn, in the order the suffix spells out.
    /// </summary>
    public Task<ActionResult> SetTemplateWithdrawnAsync(StaffActor actor, int providerTemplateId, bool withdrawn, Guid? workspaceId, CancellationToken ct = default)
        => _gw.CallAsync<ActionResult>("MessagingSetup.SetTemplateWithdrawnAsync#actor-providerTemplateId-withdrawn-workspaceId-ct", true, new object?[] { providerTemplateId, withdrawn, workspaceId }, ct);
    /// <summary>
    /// This read takes no product because SMTP stays tenant-scoped, so an empty argument array is
    /// sent.
    /// </summary>
    public Task<SmtpAccountDto> SmtpAsync(CancellationToken ct = default) => _gw.CallAsync<SmtpAccountDto>("MessagingSetup.SmtpAsync", false, Array.Empty<object?>(), ct);
    /// <summary>Send one test email through the stored SMTP account.</summary>
    public Task<ActionResult> TestSmtpAsync(StaffActor actor, string to, CancellationToken ct = default) => _gw.CallAsync<ActionResult>("MessagingSetup.TestSmtpAsync", true, new object?[] { to }, ct);
    /// <summary>The tenants that hold their own provider accounts, to pick whose rules to manage.</summary>
    public Task<IReadOnlyList<(Guid Id, string Name)>> WorkspacesWithOwnAccountsAsync(short? productId, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<(Guid Id, string Name)>>("MessagingSetup.WorkspacesWithOwnAccountsAsync", false, new object?[] { productId }, ct);

    /// <summary>The media types a meta template's header format accepts, empty for a text or absent
    /// header.</summary>
    public static IReadOnlyList<string> HeaderMediaTypes(string? headerFormat) => (headerFormat ?? "").ToUpperInvariant() switch
    {
        "IMAGE" => new[] { "image/jpeg", "image/png" },
        "DOCUMENT" => new[] { "application/pdf" },
        "VIDEO" => new[] { "video/mp4" },
        _ => Array.Empty<string>(),
    };

    /// <summary>A media type's extension.</summary>
    public static string MediaExtension(string? contentType) => contentType switch
    {
        "image/jpeg" => ".jpg", "image/png" => ".png", "image/webp" => ".webp",
        "application/pdf" => ".pdf", "video/mp4" => ".mp4",
        _ => "",
    };

    public const string HeaderMediaOwnerType = "message.header_media";
}
