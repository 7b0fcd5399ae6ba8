namespace Alnotra.Messaging.Contracts;

/// <summary>A row of the communication rate card (admin table listing).</summary>
public sealed record CommunicationRateDto(
    int RateCardId,
    Guid? TenantId,
    string? TenantName,
    string ProviderCode,
    string? Channel,
    string? CategoryCode,
    decimal UnitPrice,
    string CurrencyCode,
    string UnitKind,
    DateTime EffectiveFromUtc,
    DateTime? EffectiveToUtc,
    string Status,
    decimal? SupersedesPlatformRate,
    short? ProductId = null);

/// <summary>Opens a new rate card window for a (provider, channel, category) cell.</summary>
public sealed record CreateCommunicationRateRequest(
    Guid? TenantId,
    string ProviderCode,
    string? Channel,
    string? CategoryCode,
    decimal UnitPrice,
    string CurrencyCode,
    string UnitKind,
    DateTime EffectiveFromUtc,
    short? ProductId = null);

/// <summary>Closes a rate card window at the supplied instant.</summary>
public sealed record CloseCommunicationRateRequest(DateTime EffectiveToUtc);

/// <summary>One unpriced provider/channel/category combination with its message count and first/last sighting.</summary>
public sealed record UnpricedRateKeyDto(
    string ProviderCode,
    string? Channel,
    string? CategoryCode,
    int MessageCount,
    DateTime FirstSeenUtc,
    DateTime LastSeenUtc);
