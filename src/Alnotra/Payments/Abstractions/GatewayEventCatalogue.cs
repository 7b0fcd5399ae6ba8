using Alnotra.Payments.Abstractions;

namespace Alnotra.Payments.Abstractions;

/// <summary>
/// Catalogue entries describing how a provider's gateway event is
/// handled.
/// </summary>
public static class GatewayEventCatalogue
{
    /// <summary>
    /// Two entries with identical values in all five strings compare equal as records.
    /// </summary>
    public sealed record Entry(
        string Provider,
        string EventName,
        string Disposition,
        string CanonicalType,
        string Reason);
}
