/*
 * Immutable records describing a purge run: a report carries per-store table lines, blockers,
 * residual entries, a dry-run flag and an optional certificate number.
 */
namespace Alnotra.Core.Data.Lifecycle;

/// <summary>One per-store line in a purge plan/result.</summary>
public sealed record PurgeLine(string Table, DataDisposition Disposition, int Rows, string Reason, string Store = PurgeLine.CoreStore)
{
    /// <summary>
    /// Default for Store when a line omits it; equals the first entry of
    /// OffboardingService.ExpectedStores.
    /// </summary>
    public const string CoreStore = "AlnotraCore";
}

public sealed record PurgeReport(Guid OffboardingId, bool DryRun, DateTime AtUtc,
    IReadOnlyList<PurgeLine> Lines, IReadOnlyList<string> Blockers, IReadOnlyList<string> Residual, string? CertificateNumber);
