namespace Alnotra.Payments.Abstractions;

/// <summary>
/// Vocabulary for the failure-class dimension of gateway decline
/// reasons.
/// </summary>
public static class GatewayDeclineCodes
{
    /// <summary>
    /// Being const, this value is compiled into callers, so changing it needs them rebuilt.
    /// </summary>
    public const string RecurringNotSupported = "recurring_not_supported";

    public sealed record Classification(string Value, bool FromProviderCode);
}
