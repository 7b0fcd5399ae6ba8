namespace Alnotra.Core.Data.Billing;

/// <summary>One stored fixing, as displayed on the settings page.</summary>
public sealed record ExchangeRateRow(
    int Id,
    string CurrencyCode,
    DateOnly RateDate,
    decimal InrPerUnit,
    string Source,
    DateTime CreatedAtUtc);
