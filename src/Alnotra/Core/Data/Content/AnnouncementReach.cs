namespace Alnotra.Core.Data.Content;

/// <summary>
/// How far an announcement has been delivered and whether anyone did
/// anything with it.
/// </summary>
public sealed record AnnouncementReach(int AnnouncementId, int Targeted, int Seen, int Views, int Dismissed);
