namespace Alnotra.Partner.Ui.Services;

/// <summary>A prospect as entered by the partner for follow-up.</summary>
public sealed record ProspectInput(
    string BusinessName,
    string BusinessType,
    string Products,
    string ContactName,
    string? Isd,
    string Mobile,
    int? CityId,
    string? Notes);
