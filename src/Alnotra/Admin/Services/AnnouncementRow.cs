using Alnotra.Core.Common.Enums;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Admin.Services;

/// <summary>
///     One announcement as the console lists it. <see cref="Audience" /> is already resolved to plain text, and
///     <see cref="ProductCode" /> stays the raw code. <see cref="Kind" />, <see cref="KindCode" /> and
///     <see cref="Status" /> describe what the row is; the targeted, seen and view counts come with it.
/// </summary>
public sealed record AnnouncementRow(
    int Id, string Title, string Body, AnnouncementSeverity Severity, string? ProductCode, string Audience,
    DateTime StartsAtUtc, DateTime? EndsAtUtc, bool Dismissible, bool Live, int Dismissals,
    AnnouncementAudienceKind Kind = AnnouncementAudienceKind.Workspaces, string KindCode = "General",
    AnnouncementStatus Status = AnnouncementStatus.Published, int Targeted = 0, int Seen = 0, int Views = 0);
