namespace Alnotra.Admin.OpsApp.Modules;

/// <summary>
/// A tenant's billing place: its currency and country.
/// </summary>
public sealed record TenantBillingPlace(string CurrencyCode, string CountryCode);
