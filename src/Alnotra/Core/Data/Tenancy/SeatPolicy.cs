namespace Alnotra.Core.Data.Tenancy;

/// <summary>
/// A free role that takes no licensed seat in the tenant's licensing.
/// </summary>
public sealed record SeatFreeRole(
    Guid RoleId,
    string Code,
    string Name,
    string SeatFeatureCode,
    bool MfaExempt);

/// <summary>A tenant-overridable cap on one of the two free-role slots. Null <see cref="Limit" /> = unlimited.</summary>
public sealed record SeatFreeCap(string Feature, int Used, long? Limit)
{
    /// <summary>True when the pool is closed to new users — at or past a finite cap.</summary>
    public bool Reached => Limit is { } cap && Used >= cap;
}
