namespace Alnotra.Shared;

/// <summary>The marker that purged message content is left with.</summary>
public sealed class MessagingPurgeStore {
  /// <summary>
  /// Same text as PaymentsPurgeStore.Purged, so the marker alone doesn't show which store purged
  /// it.
  /// </summary>
  public const string Purged = "[purged]";
}
