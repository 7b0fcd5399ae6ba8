using System.Text.Json;

namespace Alnotra.Payments.Abstractions;

/// <summary>The per-account, non-secret gateway settings: the runtime and timing knobs shared with the provider adapters.</summary>
public sealed partial record GatewayAccountSettings
{
    /// <summary>
    /// Every setting is null here, so Describe on it gives only the autopay part.
    /// </summary>
    public static readonly GatewayAccountSettings Default = new();

    /// <summary>API base-URL override.</summary>
    public string? ApiBaseUrl { get; init; }

    /// <summary>Checkout redirect-host override.</summary>
    public string? CheckoutBaseUrl { get; init; }

    /// <summary>Comma-separated payment methods that may be enabled for the dues mandate.</summary>
    public string? MandateMethods { get; init; }

    /// <summary>How the mandate is set up, e.g. "intent" or "subscription".</summary>
    public string? MandateFlow { get; init; }

    /// <summary>How often the mandate is charged, e.g. "monthly".</summary>
    public string? MandateFrequency { get; init; }

    /// <summary>
    /// Normalised copies numeric settings unchanged; no range is enforced, so zero or negative
    /// values pass through.
    /// </summary>
    public int? MandateValidityYears { get; init; }

    /// <summary>The amount each member's mandate is authorised for.</summary>
    public decimal? AuthorisationAmount { get; init; }

    /// <summary>How long a mandate registration link stays valid.</summary>
    public int? RegistrationValidHours { get; init; }

    /// <summary>Payer contact put on a mandate charge.</summary>
    public string? RecurringContactEmail { get; init; }
    /// <summary>
    /// Normalised only trims this; no phone format is applied.
    /// </summary>
    public string? RecurringContactPhone { get; init; }

    /// <summary>The gateway's cut per transfer, as a percentage of the payment.</summary>
    public decimal? TransferFeePercent { get; init; }

    /// <summary>Tax charged on every gateway fee, as a percentage.</summary>
    public decimal? FeeTaxPercent { get; init; }

    /// <summary>Simulated mandate flow, e.g. "intent" or "subscription".</summary>
    public string? SimulatedMandateFlow { get; init; }

    /// <summary>
    /// Null, empty and whitespace-only all become null, so "  " means unset; " Intent " becomes
    /// "Intent" before callers lowercase it.
    /// </summary>
    private static string? Blank(string? v) => string.IsNullOrWhiteSpace(v) ? null : v.Trim();

    /// <summary>Canonical shape for storage/transport: trimmed, lowercased vocabulary, blanks as null.</summary>
    public GatewayAccountSettings Normalised() => this with
    {
        ApiBaseUrl = Blank(ApiBaseUrl)?.TrimEnd('/'),
        CheckoutBaseUrl = Blank(CheckoutBaseUrl)?.TrimEnd('/'),
        MandateMethods = Blank(MandateMethods) is { } m ? string.Join(",", m.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Select(x => x.ToLowerInvariant()).Distinct()) : null,
        MandateFlow = Blank(MandateFlow)?.ToLowerInvariant(),
        MandateFrequency = Blank(MandateFrequency)?.ToLowerInvariant(),
        RecurringContactEmail = Blank(RecurringContactEmail),
        RecurringContactPhone = Blank(RecurringContactPhone),
        SimulatedMandateFlow = Blank(SimulatedMandateFlow)?.ToLowerInvariant(),
    };

    /// <summary>True when the normalised mandate frequency is "monthly".</summary>
    public bool Monthly => string.Equals(Normalised().MandateFrequency, "monthly", StringComparison.Ordinal);

    /// <summary>A short human summary of what this configuration does.</summary>
    public string Describe()
    {
        // Summarising the normalised copy keeps stray case and spacing out of the text; this
        // record is not changed.
        var s = Normalised();
        var b = new List<string>();
        if (s.ApiBaseUrl != null) b.Add($"API {s.ApiBaseUrl}");
        if (s.CheckoutBaseUrl != null) b.Add($"checkout {s.CheckoutBaseUrl}");
        // Always added, so the summary is never empty.
        b.Add($"autopay {string.Join("/", AllowedMethods())}");
        if (s.MandateFlow != null) b.Add($"flow {s.MandateFlow}");
        if (s.MandateFrequency != null) b.Add(s.MandateFrequency);
        // Invariant culture keeps "." as the separator on any server: 1500 prints as ₹1500.00, 2.5
        // as ₹2.50.
        if (s.AuthorisationAmount is { } a) b.Add($"authorise ₹{a.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)}");
        return string.Join(" · ", b);
    }
}
