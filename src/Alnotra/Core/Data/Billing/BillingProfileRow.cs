namespace Alnotra.Core.Data.Billing;

/// <summary>One organisation's billing profile, as displayed on the settings page.</summary>
public sealed record BillingProfileRow(
    Guid OrganisationId,
    string OrganisationCode,
    string Organisation,
    string? CountryCode,
    string? CurrencyCode,
    string? ForeignTaxId,
    DateTime? UpdatedAtUtc);
