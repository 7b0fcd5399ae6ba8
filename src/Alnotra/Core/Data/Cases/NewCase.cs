using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Cases;

/// <summary>
/// Only Type, Subject and Description are required; an omitted channel or raiser defaults to
/// Console and Staff.
/// </summary>
public sealed record NewCase(CaseType Type, string Subject, string Description,
    CaseChannel Channel = CaseChannel.Console, CaseRaisedBy RaisedBy = CaseRaisedBy.Staff,
    int? CategoryId = null, CasePriority? Priority = null, short? ProductId = null,
    Guid? TenantId = null, Guid? OrganisationId = null,
    Guid? RaisedByUserId = null, Guid? RaisedByCustomerId = null,
    string? ContactName = null, string? ContactPhone = null, string? ContactEmail = null,
    string? BusinessName = null, string? ProductOrderRef = null,
    CaseLevel? Level = null,
    string? UtmSource = null, string? UtmMedium = null, string? UtmCampaign = null,
    string? LandingPage = null,
    int? TeamId = null, int? ContactCityId = null,
    string? CustomFieldsJson = null)
{
    /// <summary>
    /// Set only by object initializer; it is left out of Deconstruct but still counts in equality.
    /// </summary>
    public string? AppVersion { get; init; }
}
