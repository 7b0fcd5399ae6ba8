namespace Alnotra.Shared;

/// <summary>The marker that purged payment content is left with.</summary>
public sealed class PaymentsPurgeStore {
  /// <summary>
  /// Same text as MessagingPurgeStore.Purged; the marker alone doesn't show the store.
  /// </summary>
  public const string Purged = "[purged]";
}
