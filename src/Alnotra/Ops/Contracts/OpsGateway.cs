namespace Alnotra.Ops.Contracts;

using Alnotra.Core.Data.Billing;

/// <summary>
/// Server-side settings for the boundary: the app's calendar date and its billing options.
/// </summary>
public static class OpsServerSettings
{
    /// <summary>The app's calendar date.</summary>
    public static DateOnly IstToday =>
        DateOnly.FromDateTime(Alnotra.Core.Common.Time.Ist.FromUtc(DateTime.UtcNow));

    /// <summary>The app's billing options.</summary>
    public static BillingOptions Billing { get; set; } = new();
}

/// <summary>
/// The one static reference to the boundary.
/// </summary>
public static class OpsGateway
{
    /// <summary>
    /// The gateway is process-wide and has no lock, so every caller shares whatever was assigned
    /// last.
    /// </summary>
    private static IOpsGateway? _current;

    public static IOpsGateway Current
    {
        // Reading before any assignment throws instead of returning null.
        get => _current ?? throw new InvalidOperationException("The app gateway is not set up yet.");
        // Assigning null is accepted and makes later reads throw again.
        set => _current = value;
    }
}
