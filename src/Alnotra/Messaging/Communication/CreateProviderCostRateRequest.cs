namespace Alnotra.Messaging.Communication;

/// <summary>
/// Add a new provider-cost rate. NEVER overwrites: callers always
/// insert a new row with a fresh <c>EffectiveFromUtc</c>; prior rows stay
/// closed at effective_to_utc.
/// </summary>
public sealed record CreateProviderCostRateRequest(
    string    ProviderCode,
    int?      ProviderAccountId,
    string    Channel,
    string    CategoryCode,
    decimal   UnitCost,
    string    UnitKind,
    DateTime  EffectiveFromUtc,
    string?   Note);
