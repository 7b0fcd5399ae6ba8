namespace Alnotra.Messaging.Communication;

/// <summary>
/// Channel-address suppression decision for a recipient address.
/// </summary>
public static class AddressSuppression
{
    /// <summary>
    /// Decisions compare by value: same Permitted flag and same Reason text.
    /// </summary>
    public sealed record Decision(bool Permitted, string Reason);
}
