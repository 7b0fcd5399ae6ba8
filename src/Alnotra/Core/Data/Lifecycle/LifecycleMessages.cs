/*
 * Defines the churn-reason codes with their display labels, a lookup from code to label, and two
 * records: the inputs for starting an offboarding episode and the rows the archive job reads for
 * cancelled tenants.
 */
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Lifecycle;

/// <summary>Churn-reason codes. Stored as plain strings.</summary>
public static class ChurnReasons
{
    public const string Price = "price";
    public const string MissingFeatures = "missing_features";
    public const string SwitchedCompetitor = "switched_competitor";
    public const string BusinessClosed = "business_closed";
    public const string PoorSupport = "poor_support";
    public const string TechnicalIssues = "technical_issues";
    public const string Seasonal = "seasonal";
    public const string Other = "other";

    /// <summary>
    /// Pairs each code with its label. Label searches this list, so a new code needs an entry here
    /// to get a readable label.
    /// </summary>
    public static readonly IReadOnlyList<(string Code, string Label)> All =
    [
        (Price, "Price"),
        (MissingFeatures, "Missing features"),
        (SwitchedCompetitor, "Switched to a competitor"),
        (BusinessClosed, "Business closed"),
        (PoorSupport, "Poor support"),
        (TechnicalIssues, "Technical issues"),
        (Seasonal, "Seasonal / temporary"),
        (Other, "Other"),
    ];

    /// <summary>
    /// An unmatched code yields the default tuple, whose Label is null, so the code itself is
    /// returned. For example, "price" gives "Price", "xyz" gives "xyz", and null gives "".
    /// </summary>
    public static string Label(string code) =>
        All.FirstOrDefault(x => x.Code == code).Label ?? code ?? "";
}

/// <summary>Inputs to start an offboarding episode.</summary>
public sealed record OffboardingStartInput(OffboardingScope Scope, Guid OrganisationId, Guid? TenantId,
    string ChurnReason, string? ChurnDetail, string? Competitor, string? Confirmation,
    OffboardingVia Via, Guid? By, DateOnly? EffectiveOn = null);

/// <summary>Read model for the archive job: cancelled tenants due for archiving.</summary>
public sealed record ArchiveDueRow(Guid TenantId, string DisplayName, string Slug, string Product,
    Guid OrganisationId, string OrganisationCode, DateTime? CancelledAtUtc, DateTime? ArchiveAfterUtc);
