using Alnotra.Core.Common;
using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Cases;

/// <summary>
/// A row in the ops lead board.
/// </summary>
/// <param name="Id">Case identifier.</param>
/// <param name="Token">Public tracking token, or <see langword="null"/> when there is none.</param>
/// <param name="Business">Business name.</param>
/// <param name="Contact">Contact name.</param>
/// <param name="Phone">Contact phone number.</param>
/// <param name="City">City, when known.</param>
/// <param name="Source">Acquisition-channel code.</param>
/// <param name="Status">Pipeline stage.</param>
/// <param name="Value">Estimated contract value, when known.</param>
/// <param name="NextFollowUpUtc">Next scheduled follow-up, when one is set.</param>
/// <param name="Assignee">Username of the assigned member, or <see langword="null"/> when unassigned.</param>
/// <param name="CreatedAtUtc">When the case was created.</param>
/// <param name="Kind">Business type of the prospect.</param>
/// <param name="Site">Site the lead came from, when known.</param>
/// <param name="MobileVerified">Whether the contact's mobile number is verified.</param>
/// <param name="EmailVerified">Whether the contact's e-mail address is verified.</param>
public sealed record LeadRow(
    Guid Id,
    string? Token,
    string Business,
    string Contact,
    string Phone,
    string? City,
    string Source,
    CaseStatus Status,
    decimal? Value,
    DateTime? NextFollowUpUtc,
    string? Assignee,
    DateTime CreatedAtUtc,
    string Kind = "customer",
    string? Site = null,
    bool MobileVerified = false,
    bool EmailVerified = false);

/// <summary>
/// Lead volume and wins for one (site, kind) cell — the figure each lead workspace page shows.
/// </summary>
/// <param name="Site">Site the leads came from.</param>
/// <param name="Kind">Business type of the prospect.</param>
/// <param name="Leads">Lead count.</param>
/// <param name="Won">Of those, how many reached the won stage.</param>
public sealed record LeadSiteKind(string Site, string Kind, int Leads, int Won);

/// <summary>
/// One business type a lead workspace page can be filtered to.
/// </summary>
/// <param name="Code">Stable kind code.</param>
/// <param name="Title">Display label.</param>
public sealed record LeadKindOption(string Code, string Title);

/// <summary>
/// Lead volume and wins for one acquisition channel.
/// </summary>
/// <param name="Source">Acquisition channel code.</param>
/// <param name="Leads">Leads from that channel.</param>
/// <param name="Won">Of those, how many were won.</param>
public sealed record SourceStat(string Source, int Leads, int Won);

/// <summary>
/// Aggregated view of the lead pipeline for the ops dashboard.
/// </summary>
/// <param name="ByStage">Lead count per pipeline stage.</param>
/// <param name="BySource">Lead count and wins per acquisition channel.</param>
/// <param name="Total">Total leads.</param>
/// <param name="Won">Leads that reached <see cref="CaseStatus.Won"/>.</param>
/// <param name="WonValue">Sum of estimated values across won leads.</param>
/// <param name="MedianHoursToContact">Median hours to first contact; null when unknown.</param>
public sealed record Pipeline(
    IReadOnlyDictionary<CaseStatus, int> ByStage,
    IReadOnlyList<SourceStat> BySource,
    int Total,
    int Won,
    decimal WonValue,
    double? MedianHoursToContact)
{
    /// <summary>Gets the share of leads that won, as a percentage rounded to one decimal place.</summary>
    public double ConversionPercent => Total == 0 ? 0 : Math.Round(100.0 * Won / Total, 1);
}
