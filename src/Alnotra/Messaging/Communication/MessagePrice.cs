namespace Alnotra.Messaging.Communication;

/// <summary>
/// The price of a billable communication attempt: the amount, the units it covers, the rate
/// card row it came from, the provider category, and the key of a missing rate when none applied.
/// </summary>
public sealed record MessagePrice(
    decimal Amount,
    int Units,
    int? RateCardId,
    string? ProviderCategoryCode,
    string? MissingRateKey);
