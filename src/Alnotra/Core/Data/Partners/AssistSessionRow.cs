using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Partners;

/// <summary>
/// Partner assist session row - one row of the platform-wide assist audit,
/// with the names it is joined to resolved.
/// </summary>
public sealed record AssistSessionRow(Guid Id, Guid PartnerId, string Partner, Guid OrganisationId, string Organisation, Guid UserId, string User, AssistMode Mode, string? Reason, DateTime StartedAtUtc, DateTime EndsAtUtc, DateTime? EndedAtUtc)
{
    /// <summary>
    /// Active until ended, or until EndsAtUtc even if never ended; reaching EndsAtUtc exactly
    /// counts as inactive.
    /// </summary>
    public bool IsActive(DateTime nowUtc) => EndedAtUtc is null && EndsAtUtc > nowUtc;
}
