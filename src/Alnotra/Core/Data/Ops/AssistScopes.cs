namespace Alnotra.Core.Data.Ops;

/// <param name="Code">The fixed identifier the server reads: "Diagnostics", "Support", "FullMirror" or a product's own row.</param>
/// <param name="Name">What the consent screen names it as.</param>
/// <param name="Description">What it grants, in words.</param>
/// <param name="PermissionCodes">The permissions it names: empty, identifiers, or the everything wildcard.</param>
/// <param name="RequiredCapability">What the granter holds to offer it, or null.</param>
/// <param name="ExplicitConsent">Whether the owner must consent to it explicitly (the full mirror).</param>
/// <param name="ProductId">The product it is offered under, or null for a built-in scope.</param>
public sealed record AssistScopeView(
    string Code,
    string Name,
    string Description,
    IReadOnlyList<string> PermissionCodes,
    string? RequiredCapability,
    bool ExplicitConsent,
    short? ProductId);

/// <param name="Code">The identifier.</param>
/// <param name="Name">What the consent screen names it as.</param>
/// <param name="Description">What it grants, in words.</param>
/// <param name="PermissionCodes">The permissions it names: empty, identifiers, or the everything wildcard.</param>
/// <param name="RequiredCapability">What the granter holds to offer it, or null.</param>
/// <param name="ExplicitConsent">Whether the owner must consent to it explicitly (the full mirror).</param>
/// <param name="SortOrder">The catalogue's order (ascending).</param>
public sealed record AssistScopeInput(
    string Code,
    string Name,
    string Description,
    IReadOnlyList<string> PermissionCodes,
    string? RequiredCapability = null,
    bool ExplicitConsent = false,
    int SortOrder = 0);

/// <param name="Product">The product the catalogue was registered for.</param>
/// <param name="Added">Rows created.</param>
/// <param name="Updated">Rows whose wording or grant changed.</param>
/// <param name="Deactivated">Rows the request omitted, taken out of service.</param>
/// <param name="Active">The catalogue's total.</param>
public sealed record AssistScopesRegistered(string Product, int Added, int Updated, int Deactivated, int Active);
