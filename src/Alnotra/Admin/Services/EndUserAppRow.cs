/*
 * Immutable row describing an end-user app, its key presence, rate limit and last test outcome.
 */
namespace Alnotra.Admin.Services;

public sealed record EndUserAppRow(int Id, string AppId, string Name, string Platform,
    string? FirebaseProjectId, bool HasKey, int RateLimitPerMinute, bool IsActive,
    DateTime? LastTestAtUtc, string? LastTestResult);
