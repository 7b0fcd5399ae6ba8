namespace Alnotra.Payments;

/// <summary>
/// Payment settings, bound from the <c>Payments</c> configuration section.
/// </summary>
public sealed class PaymentsOptions
{
    public const string Section = "Payments";

    public string? PublicBaseUrl { get; set; }

    /// <summary>
    /// Defaults to 300 seconds, i.e. five minutes, when the Payments section leaves it unset.
    /// </summary>
    public int ReconcileIntervalSeconds { get; set; } = 300;

    public string InternationalProviders { get; set; } = "Simulated";

    public decimal MaxTestChargeAmount { get; set; } = 10m;
}
