namespace Alnotra.Messaging.Communication;

/// <summary>
/// A rate-card row for the provider COST view. Renewals
/// only produce cost prices where <c>Channel = 'WhatsApp'</c>. Amounts are
/// INTERNAL provider-cost data — never expose to workspace users.
/// </summary>
public sealed record ProviderCostRateDto(
    int ProviderCostRateId,
    string ProviderCode,
    int? ProviderAccountId,
    string? AccountName,
    string  Channel,
    string  CategoryCode,
    decimal UnitCost,
    string  CurrencyCode,
    string  UnitKind,
    DateTime EffectiveFromUtc,
    DateTime? EffectiveToUtc,
    string? Note,
    // IsOpen is open-ended — EffectiveToUtc == null — NOT MAX(EffectiveFromUtc), matching the
    // cost SQL exactly and the now-identical API-side resolve subquery.
    // (MAX(EffectiveFromUtc) == EffectiveFromUtc is equivalent only while no back-dated rate exists;
    // the API resolve arm's correction was the outlier.) Eliminates the divergence.
    bool IsOpen);
