using System.Text;

namespace Alnotra.Payments.Abstractions;

/// <summary>
/// The decrypted credentials a connector needs to talk to one gateway, plus the per-gateway operating settings.
/// </summary>
/// <remarks>
/// <see cref="Key"/> and <see cref="Secret"/> are the gateway's API key and secret; <see cref="WebhookSecret"/> is
/// the shared secret a webhook (IPN) authenticates with. <see cref="Mode"/> is a value, not a secret &#8212; it is
/// what <see cref="GatewayModes.IsValid"/> accepts.
/// </remarks>
public sealed record GatewayCredentials
{
    /// <summary>The gateway API key (the public half of the API credential pair).</summary>
    public string Key { get; init; } = "";

    /// <summary>The gateway API secret (the private half of the API credential pair).</summary>
    public string Secret { get; init; } = "";

    /// <summary>The shared secret a webhook (IPN) authenticates with; empty when none is configured.</summary>
    public string WebhookSecret { get; init; } = "";

    /// <summary>
    /// The mode the charge targets: see <see cref="GatewayModes.Test"/> and <see cref="GatewayModes.Live"/>.
    /// Defaults to <see cref="GatewayModes.Test"/> &#8212; never silently live.
    /// </summary>
    public string Mode { get; init; } = GatewayModes.Test;

    /// <summary>
    /// The per-gateway operating settings &#8212; everything that configures one gateway that is not a secret,
    /// not a webhook secret, and not a single charge's own value; see <see cref="GatewayAccountSettings"/>.
    /// </summary>
    public GatewayAccountSettings Settings { get; init; } = GatewayAccountSettings.Default;

    /// <summary>Writes the members for <see cref="ToString"/> with the secrets masked.</summary>
    private bool PrintMembers(StringBuilder builder)
    {
        // This method replaces the record's generated member printer, so ToString and any log line
        // built from it show only what is appended here; a new property stays hidden until it is
        // added here by hand, and a new secret must be masked. The three secrets always print as a
        // fixed "***", even when empty, so output never reveals whether a secret is configured or
        // how long it is.
        builder.Append("Key = ***, Secret = ***, WebhookSecret = ***");
        // Mode is a plain value rather than a secret, so it prints as stored; a non-canonical
        // spelling shows up as written.
        builder.Append(", Mode = ");
        builder.Append(Mode);
        builder.Append(", Settings = ");
        builder.Append(Settings);
        // Returning true tells the generated ToString that members were written, so it adds the
        // space before the closing brace, as in "GatewayCredentials { Key = ***, … }".
        return true;
    }
}

/// <summary>The string values <see cref="GatewayCredentials.Mode"/> accepts.</summary>
public static class GatewayModes
{
    /// <summary>The sandbox / non-moving-money mode.</summary>
    public const string Test = nameof(Test);

    /// <summary>The production, real-money mode.</summary>
    public const string Live = nameof(Live);

    /// <summary>Every accepted mode, for a picker.</summary>
    public static readonly IReadOnlyList<string> All = new[] { Test, Live };

    /// <summary>Whether <paramref name="value"/> is one of <see cref="All"/>.</summary>
    public static bool IsValid(string? value) => value is not null && All.Any(v => string.Equals(v, value, StringComparison.OrdinalIgnoreCase));

    /// <summary>The canonical spelling of <paramref name="value"/>, or <see cref="Test"/> when it is not a known mode.</summary>
    public static string Normalise(string? value) => All.FirstOrDefault(v => string.Equals(v, value, StringComparison.OrdinalIgnoreCase)) ?? Test;

    /// <summary>
    /// True for <see cref="Test"/> &#8212; and, deliberately, for any value that is <em>not</em> exactly
    /// <see cref="Live"/>. The conservative read: a charge is never live by accident.
    /// </summary>
    public static bool IsTest(string? value) => !string.Equals(value, Live, StringComparison.OrdinalIgnoreCase);
}

/// <summary>
/// The outcome of a <c>TestConnectivity</c> call &#8212; low-stakes reach-and-authenticate proof where the other
/// operations move money.
/// </summary>
public sealed record GatewayConnectivityResult
{
    /// <summary>True when authentication succeeded and the gateway endpoint was reachable.</summary>
    public bool Succeeded { get; init; }

    /// <summary>Human-readable detail; on failure it carries the reason without the secret.</summary>
    public string Message { get; init; }

    /// <summary>Optional account identifier returned while validating credentials.</summary>
    public string? AccountReference { get; init; }

    /// <summary>Optional retrieve latency, reported by gateways that isolate account retrieval from charging.</summary>
    public int? LatencyMs { get; init; }

    /// <summary>True when the operation could not produce a usable authentication+reachability decision.</summary>
    public bool IsTransport { get; init; }
}
