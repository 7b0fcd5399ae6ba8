using Alnotra.Core.Common.Results;
using Alnotra.Core.Data.Approvals;
using Alnotra.Core.Data.Entities;
using Alnotra.Core.Data.Integrations;
using Alnotra.Core.Data.Plans;
using Alnotra.Core.Data.Tenancy;
using Alnotra.Identity.Data;
using Alnotra.Ops.Contracts;
using Microsoft.AspNetCore.Http;

namespace Alnotra.Admin.Services;

/// <summary>Inputs for creating a platform product — the catalogue row and its public details.</summary>
public sealed class NewProductForm
{
    /// <summary>
    /// Nullable so the form can go out without an id. NextFreeIdAsync returns null once
    /// MaxProductId is reached, and it cannot supply one after that.
    /// </summary>
    public short? Id { get; set; }
    public string Code { get; set; }
    public string Name { get; set; }
    public string? Tagline { get; set; }
    public string? Domain { get; set; }
    public string? AppBaseUrl { get; set; }
    public string? WebsiteUrl { get; set; }
    public string? TermsUrl { get; set; }
    public string? PrivacyUrl { get; set; }
    public string? SupportUrl { get; set; }
    public string? BrandColor { get; set; }
    public string? SupportEmail { get; set; }
    public string? SupportPhone { get; set; }
    public string? ProvisionWebhookUrl { get; set; }
    public short SortOrder { get; set; }
}

/// <summary>
/// The timestamp is UTC, as its name says. Convert it before display.
/// </summary>
public sealed record BetaOrganisationRow(Guid OrganisationId, string Code, string Name, string? Note, DateTime AddedAtUtc);

/// <summary>Everything the admin needs to draw one product's lifecycle panel — stage, the flag and notice that drive the
/// in-product banner, the live beta allow-list (read-only; the <c>BetaOrganisation</c> write family is separate), the live
/// workspaces still standing to be moved, and the plan catalogue a retirement's forced plan moves reference.</summary>
public sealed record ProductLifecycleView(
    ProductStage Stage, string? BetaFlagKey,
    DateOnly? SunsetEndsOn, string? SunsetMessage, DateTime? RetiredAtUtc,
    IReadOnlyList<BetaOrganisationRow> BetaOrganisations,
    int LiveWorkspaces,
    IReadOnlyList<(int Id, string Code, string Name, int Level)> Plans,
    IReadOnlyList<(int ProductId, string Code, string Name)> TargetPlans);

/// <summary>
/// Gateway-backed sibling of <c>ClientsAdmin</c> for the platform-product write family
/// (<c>Provisioning.*</c> + <c>OidcClient.RegisterPortalAsync</c>).
/// </summary>
public sealed class ProductSetupAdmin
{
    private readonly IOpsGateway _gw;
    public ProductSetupAdmin(IOpsGateway gw) => _gw = gw;

    /// <summary>
    /// Every call is sent under the name "ProductSetupAdmin." plus the method name taken by nameof,
    /// so renaming a method here changes the name the gateway receives. Arguments travel as an
    /// unnamed object array, so reordering the array changes what arrives at each position. The
    /// StaffActor parameters are not included in these arrays.
    /// </summary>
    public Task<SetupChecklist> ChecklistAsync(short productId,
        IReadOnlyList<OidcClientView> clients, CancellationToken ct = default) =>
        _gw.CallAsync<SetupChecklist>(nameof(ProductSetupAdmin) + "." + nameof(ChecklistAsync), false, new object[] { productId, clients }, ct);

    /// <summary>
    /// Its result is the clients list that ChecklistAsync expects the caller to pass in.
    /// </summary>
    public Task<IReadOnlyList<OidcClientView>> ClientsAsync(short productId, CancellationToken ct = default) =>
        _gw.CallAsync<IReadOnlyList<OidcClientView>>(nameof(ProductSetupAdmin) + "." + nameof(ClientsAsync), false, new object[] { productId }, ct);

    /// <summary>Registers a new portal OIDC client for a product, with its allowed redirect URIs (one per line).</summary>
    public Task<ActionResult> RegisterClientAsync(StaffActor actor, short productId, string clientId, string name,
        string? redirects, string? postLogout, bool guest, bool confidential, CancellationToken ct = default) =>
        _gw.CallAsync<ActionResult>(nameof(ProductSetupAdmin) + "." + nameof(RegisterClientAsync), true,
            new object[] { productId, clientId, name, redirects, postLogout, guest, confidential }, ct);

    public Task<ActionResult> SavePublicDetailsAsync(StaffActor actor, short productId,
        string? tagline, string? website, string? terms, string? privacy, string? support, CancellationToken ct = default) =>
        _gw.CallAsync<ActionResult>(nameof(ProductSetupAdmin) + "." + nameof(SavePublicDetailsAsync), true,
            new object[] { productId, tagline, website, terms, privacy, support }, ct);

    /// <summary>Stores the product's brand logo.</summary>
    public Task<ActionResult> SetLogoAsync(StaffActor actor, short productId, IFormFile? logo, CancellationToken ct = default) =>
        _gw.CallAsync<ActionResult>(nameof(ProductSetupAdmin) + "." + nameof(SetLogoAsync), true, new object[] { productId, logo }, ct);

    /// <summary>
    /// Returns the action result together with the created key; the key is the second tuple
    /// element, Raw. The product id, name, scopes and rate are sent in that order.
    /// </summary>
    public Task<(ActionResult R, CreatedApiKey Raw)> CreateKeyAsync(StaffActor actor, short productId,
        string name, IReadOnlyCollection<string> scopes, int rate, CancellationToken ct = default) =>
        _gw.CallAsync<(ActionResult R, CreatedApiKey Raw)>(
            nameof(ProductSetupAdmin) + "." + nameof(CreateKeyAsync), true,
            new object[] { productId, name, scopes, rate }, ct);

    /// <summary>
    /// Rotation addresses the key by its client id. overlapDays is forwarded as given; this method
    /// applies no bounds to it.
    /// </summary>
    public Task<(ActionResult R, CreatedApiKey Raw)> RotateKeyAsync(StaffActor actor, short productId, Guid clientId,
        int overlapDays, CancellationToken ct = default) =>
        _gw.CallAsync<(ActionResult R, CreatedApiKey Raw)>(
            nameof(ProductSetupAdmin) + "." + nameof(RotateKeyAsync), true,
            new object[] { productId, clientId, overlapDays }, ct);

    /// <summary>Max platform product id.</summary>
    public const short MaxProductId = 99;

    /// <summary>The next free platform product id for this estate, or <c>null</c> once the ceiling is reached.</summary>
    public Task<short?> NextFreeIdAsync(CancellationToken ct = default) =>
        _gw.CallAsync<short?>(nameof(ProductSetupAdmin) + "." + nameof(NextFreeIdAsync), false, Array.Empty<object>(), ct);

    /// <summary>Step 1 of product setup: the catalogue row and its public details. On success the new id is the
    /// third tuple element, else null.</summary>
    public Task<(ActionResult R, Dictionary<string, string> FieldErrors, short? NewId)> CreateAsync(
        StaffActor actor, NewProductForm form, IFormFile? logo, CancellationToken ct = default) =>
        _gw.CallAsync<(ActionResult R, Dictionary<string, string> FieldErrors, short? NewId)>(
            nameof(ProductSetupAdmin) + "." + nameof(CreateAsync), true,
            new object[] { form, logo! }, ct);

    /// <summary>
    /// Takes the same targets map that RetireAsync sends. That lets a page preview the forced plan
    /// moves with exactly the dictionary it will later submit. The preview comes back wrapped in a
    /// Result rather than thrown.
    /// </summary>
    public Task<Result<RetirementPreview>> PreviewRetirementAsync(short productId,
        IReadOnlyDictionary<int, int> targets, CancellationToken ct = default) =>
        _gw.CallAsync<Result<RetirementPreview>>(nameof(ProductSetupAdmin) + "." + nameof(PreviewRetirementAsync), false, new object[] { productId, targets }, ct);

    /// <summary>Retires the product: the forced plan moves given by <paramref name="targets"/>, then the
    /// retirement itself.</summary>
    public Task<ActionResult> RetireAsync(StaffActor actor, short productId,
        IReadOnlyDictionary<int, int> targets, CancellationToken ct = default) =>
        _gw.CallAsync<ActionResult>(nameof(ProductSetupAdmin) + "." + nameof(RetireAsync), false, new object[] { productId, targets }, ct);

    /// <summary>Everything the lifecycle panel draws, in one round trip: stage, banner flag and notice, the live
    /// beta allow-list, the count of still-standing workspaces, and the two plan catalogues.</summary>
    public Task<ProductLifecycleView> LifecycleAsync(short productId, CancellationToken ct = default) =>
        _gw.CallAsync<ProductLifecycleView>(nameof(ProductSetupAdmin) + "." + nameof(LifecycleAsync), false, new object[] { productId }, ct);

    /// <summary>
    /// The sunset date, the sunset message and the beta flag key are all nullable. Each one is
    /// forwarded as given for whichever stage is the target.
    /// </summary>
    public Task<ActionResult> SetStageAsync(StaffActor actor, short productId, ProductStage to,
        DateOnly? sunsetEndsOn, string? sunsetMessage, string? betaFlagKey, CancellationToken ct = default) =>
        _gw.CallAsync<ActionResult>(nameof(ProductSetupAdmin) + "." + nameof(SetStageAsync), true,
            new object[] { productId, to, sunsetEndsOn, sunsetMessage, betaFlagKey }, ct);

    /// <summary>
    /// The organisation is sent as a string. Removal, in contrast, is keyed by the Guid shown in
    /// BetaOrganisationRow.
    /// </summary>
    public Task<ActionResult> AddBetaOrganisationAsync(StaffActor actor, short productId,
        string organisation, string? note, CancellationToken ct = default) =>
        _gw.CallAsync<ActionResult>(nameof(ProductSetupAdmin) + "." + nameof(AddBetaOrganisationAsync), true,
            new object[] { productId, organisation, note }, ct);

    public Task<ActionResult> RemoveBetaOrganisationAsync(StaffActor actor, short productId,
        Guid organisationId, CancellationToken ct = default) =>
        _gw.CallAsync<ActionResult>(nameof(ProductSetupAdmin) + "." + nameof(RemoveBetaOrganisationAsync), true,
            new object[] { productId, organisationId }, ct);

    /// <summary>
    /// The return type is nullable, so callers must handle getting no retirement request back. Its
    /// id is the requestId that DecideRetirementAsync expects.
    /// </summary>
    public Task<ApprovalRow?> RetirementRequestAsync(short productId, CancellationToken ct = default) =>
        _gw.CallAsync<ApprovalRow?>(nameof(ProductSetupAdmin) + "." + nameof(RetirementRequestAsync), false, new object[] { productId }, ct);

    /// <summary>
    /// Approve and reject share this one call. The note is optional in both cases.
    /// </summary>
    public Task<ActionResult> DecideRetirementAsync(StaffActor actor, short productId, Guid requestId,
        bool approve, string? note, CancellationToken ct = default) =>
        _gw.CallAsync<ActionResult>(nameof(ProductSetupAdmin) + "." + nameof(DecideRetirementAsync), true,
            new object[] { productId, requestId, approve, note }, ct);

    /// <summary>The product's module catalogue.</summary>
    public Task<IReadOnlyList<ModuleRow>> ModulesAsync(short productId, CancellationToken ct = default) =>
        _gw.CallAsync<IReadOnlyList<ModuleRow>>(nameof(ProductSetupAdmin) + "." + nameof(ModulesAsync), false, new object[] { productId }, ct);

    /// <summary>
    /// Feature ids travel separately from the module input. The collection is forwarded as given.
    /// </summary>
    public Task<ActionResult> SaveModuleAsync(StaffActor actor, short productId, ModuleInput input,
        IReadOnlyCollection<int> featureIds, CancellationToken ct = default) =>
        _gw.CallAsync<ActionResult>(nameof(ProductSetupAdmin) + "." + nameof(SaveModuleAsync), true, new object[] { productId, input, featureIds }, ct);

    /// <summary>
    /// Maps each product id to its current stage. It takes no arguments, so a single call covers
    /// the whole estate.
    /// </summary>
    public Task<IReadOnlyDictionary<short, ProductStage>> StagesAsync(CancellationToken ct = default) =>
        _gw.CallAsync<IReadOnlyDictionary<short, ProductStage>>(nameof(ProductSetupAdmin) + "." + nameof(StagesAsync), true, Array.Empty<object>(), ct);
}
