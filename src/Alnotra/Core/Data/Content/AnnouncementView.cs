using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Content;

/// <summary>
/// One announcement a user can see now: the copy and how to present it.
/// </summary>
public sealed record AnnouncementView(
    int Id,
    string Title,
    string Body,
    AnnouncementSeverity Severity,
    bool Dismissible,
    DateTime StartsAtUtc,
    DateTime? EndsAtUtc,
    string Kind = "General");
