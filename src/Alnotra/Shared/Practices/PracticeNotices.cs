/*
 * Fixed string codes, one for each kind of notice a practice engagement raises, kept as constants
 * so every user of a code shares one exact spelling.
 */
namespace Alnotra.Shared.Practices;

/// <summary>
///   The notice kinds a practice engagement raises.
/// </summary>
public sealed class PracticeNotices {
  /// <summary>
  /// The engagement codes all start with PRACTICE_ENGAGEMENT_.
  /// </summary>
  public const string Requested = "PRACTICE_ENGAGEMENT_REQUESTED";
  public const string Invited = "PRACTICE_ENGAGEMENT_INVITED";
  public const string Approved = "PRACTICE_ENGAGEMENT_APPROVED";
  public const string Accepted = "PRACTICE_ENGAGEMENT_ACCEPTED";
  public const string Declined = "PRACTICE_ENGAGEMENT_DECLINED";
  public const string LevelChanged = "PRACTICE_ENGAGEMENT_LEVEL_CHANGED";
  public const string Paused = "PRACTICE_ENGAGEMENT_PAUSED";
  public const string Resumed = "PRACTICE_ENGAGEMENT_RESUMED";
  public const string Revoked = "PRACTICE_ENGAGEMENT_REVOKED";
  public const string Ended = "PRACTICE_ENGAGEMENT_ENDED";
  /// <summary>
  /// These last three codes use PRACTICE_STAFF_ or PRACTICE_CLIENT_ instead.
  /// </summary>
  public const string StaffAssigned = "PRACTICE_STAFF_ASSIGNED";
  public const string ClientNotAccepted = "PRACTICE_CLIENT_NOT_ACCEPTED";
  public const string ClientInvite = "PRACTICE_CLIENT_INVITE";
}
