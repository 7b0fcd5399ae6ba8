namespace Alnotra.Messaging.Communication;

/// <summary>
/// Communication provider codes used by settlement and reporting. The simulated provider is
/// never billable.
/// </summary>
public static class CommunicationProviders
{
    public const string Celitix = "CELITIX";
    public const string Simulated = "SIMULATED";
    /// <summary>
    /// Provider code stamped on Firebase Cloud Messaging push deliveries.
    /// </summary>
    public const string Fcm = "FCM";
    public const string InApp = "INAPP";

    /// <summary>
    /// Null, empty, whitespace and SIMULATED in any case are not billable; every other code,
    /// including FCM and INAPP, is billable.
    /// </summary>
    public static bool IsBillable(string? providerCode) =>
        !string.IsNullOrWhiteSpace(providerCode) &&
        !string.Equals(providerCode, Simulated, StringComparison.OrdinalIgnoreCase);
}
