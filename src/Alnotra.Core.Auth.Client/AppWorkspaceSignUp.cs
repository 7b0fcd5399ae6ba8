/*
 * Immutable records for native workspace sign-up: one carries a new workspace's business details,
 * the others carry the option lists a sign-up form offers.
 */
using System.Text.Json;

namespace Alnotra.Core.Auth.Client;

/// <summary>
/// Only the business name, first address line, state id and pin code are required; every other
/// field defaults to null.
/// </summary>
public sealed record AlnotraNativeWorkspaceInput(
    string BusinessName,
    string AddressLine1,
    short StateId,
    string PinCode,
    string? TradeName = null,
    string? Constitution = null,
    string? Gstin = null,
    string? Pan = null,
    string? BusinessEmail = null,
    string? BusinessPhone = null,
    string? AddressLine2 = null,
    int? CityId = null,
    string? WorkspaceName = null,
    string? Slug = null,
    int? Size = null,
    string? ReferralCode = null,
    string? PlanCode = null,
    string? Cycle = null
);

/// <summary>
/// A value paired with its display label.
/// </summary>
public sealed record AlnotraNativeOption(string Value, string Label);

/// <summary>
/// Plans stays raw JSON, unlike the typed option lists.
/// </summary>
public sealed record AlnotraNativeSignUpLookups(
    string ProductCode,
    string ProductName,
    IReadOnlyList<AlnotraNativeOption> States,
    IReadOnlyList<AlnotraNativeOption> Cities,
    IReadOnlyList<AlnotraNativeOption> Constitutions,
    JsonElement Plans,
    bool BuyNowOffered
);
