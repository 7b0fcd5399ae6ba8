using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Billing;

/// <summary>A currency's admin-list projection: upstream billing footprint and rate coverage.</summary>
/// <param name="BillingProfiles">Upstream records whose base currency is this one.</param>
/// <param name="PricedRows">Live upstream plan-price rows it has priced.</param>
/// <param name="LatestRate">Day of the newest rate-table row, or null when none is recorded.</param>
public sealed record CurrencyRow(Currency Currency, int BillingProfiles, int PricedRows, DateOnly? LatestRate);
