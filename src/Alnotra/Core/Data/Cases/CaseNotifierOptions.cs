namespace Alnotra.Core.Data.Cases;

/// <summary>Public URL bases used to deep-link from emails (track case, approve in admin, volunteer via this page).</summary>
public sealed class CaseNotifierOptions
{
    /// <summary>
    /// Configuration section these bind from; the defaults below stand when a key is missing.
    /// </summary>
    public const string SectionName = "Cases";
    public string TrackUrl { get; set; } = "https://portal.example/track";
    public string AdminUrl { get; set; } = "https://admin.portal.example";
    public string GrievancePageUrl { get; set; } = "https://portal.example/grievance-officer";
}
