/*
 * Declares fixed event-name strings for engagement lifecycle, level, staff-assignment and
 * payer-change happenings, each starting with "engagement." and written in lowercase with
 * underscores; the class holds no state or methods.
 */
namespace Alnotra.Core.Data.Practices;

public sealed class EngagementService
{
   /// <summary>
   /// These are const, so their values are copied into compiled callers, and changing a string
   /// means recompiling every assembly that uses it.
   /// </summary>
   public const string RequestedEvent = "engagement.requested";
   public const string InvitedEvent = "engagement.invited";
   public const string ActivatedEvent = "engagement.activated";
   public const string DeclinedEvent = "engagement.declined";
   public const string LevelChangedEvent = "engagement.level_changed";
   public const string PausedEvent = "engagement.paused";
   public const string ResumedEvent = "engagement.resumed";
   public const string RevokedEvent = "engagement.revoked";
   public const string EndedEvent = "engagement.ended";
   public const string StaffAssignedEvent = "engagement.staff_assigned";
   public const string StaffUnassignedEvent = "engagement.staff_unassigned";
   public const string ClientAcceptedEvent = "engagement.client_accepted";
   public const string PayerChangeRequestedEvent = "engagement.payer_change_requested";
   public const string PayerChangeAnsweredEvent = "engagement.payer_change_answered";
   public const string PayerChangedEvent = "engagement.payer_changed";
}
