namespace Alnotra.Messaging.Notifications;

/// <summary>
/// Who is meant to see an in-app notification — and so the only people whose bell it may
/// appear in. Pure member data, no storage reference.
/// </summary>
public static class InAppRecipients
{
    /// <summary>
    /// Every member is optional. The trailing five default to null, so four positional values are
    /// enough to build one.
    /// </summary>
    public sealed record InAppAudience(
        Guid? UserId, string? RoleName, long? OutletId, string? UnitCode = null,
        string? WholeName = null, Guid? PracticeId = null, string? PracticeRole = null,
        Guid? PracticeUserId = null, Guid? EngagementId = null);
}
