namespace Alnotra.Messaging.Communication;

/// <summary>
/// Delivery-log status transition decision: the resulting status and
/// the reason for it.
/// </summary>
public static class DeliveryStatusTransition
{
    /// <summary>
    /// Record equality compares NewStatus and Reason as exact, case-sensitive strings.
    /// </summary>
    public sealed record Decision(string NewStatus, string Reason);
}
