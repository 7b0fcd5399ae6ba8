namespace Alnotra.Admin.Services;

// Who has worked inside a delegated engagement, when, under what level, and from
// where.
public sealed record EngagementAccessRow(
    DateTime AtUtc,
    Guid UserId,
    string Person,
    string Level,
    string? IpAddress,
    string? Device);
