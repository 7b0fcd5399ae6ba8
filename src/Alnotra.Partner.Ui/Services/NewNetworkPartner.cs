namespace Alnotra.Partner.Ui.Services;

/// <summary>The sponsor's form for a new team member account.</summary>
public sealed record NewNetworkPartner(
    PartnerLevel Level,
    string FirmName,
    string ContactName,
    string? Isd,
    string Mobile,
    string? Email,
    int? AreaId,
    IReadOnlyList<int> CityIds);
