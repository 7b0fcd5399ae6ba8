using Alnotra.Ops.Contracts;
using System.Globalization;
using System.Text.RegularExpressions;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Metrics;

/// <summary>
/// Product and platform metrics: listing, checking and querying.
///
/// <para>Two kinds of metric code exist:</para>
/// <list type="bullet">
///   <item><description>Built in to Alnotra: <c>activity</c>, <c>api.requests</c> and <c>api.errors_5xx</c>.</description></item>
///   <item><description>Declared by the product in its manifest.</description></item>
/// </list>
/// Built-in codes are listed even for a product that declares nothing.
/// </summary>
public sealed partial class MetricService(IOpsGateway gw)
{
    /// <summary>Most records accepted in one call.</summary>
    public const int MaxRecords = 1000;

    /// <summary>How many days back a record may be dated.</summary>
    public const int BackDays = 35;

    /// <summary>The in-product usage signal.</summary>
    public const string ActivityMetric = "activity";
    /// <summary>Every API request.</summary>
    public const string ApiRequests = "api.requests";
    /// <summary>5xx responses only.</summary>
    public const string ApiErrors = "api.errors_5xx";

    /// <summary>Codes with this prefix are maintained by the system, not declared.</summary>
    public const string MessagesPrefix = "messages.";

    /// <summary>The metrics every product has without declaring them.</summary>
    public static readonly IReadOnlyList<MetricInfo> BuiltIn =
    [
        new MetricInfo(null, ActivityMetric, "Business activity", null, ProductMetricKind.Count, true, true),
        new MetricInfo(null, ApiRequests, "API requests", "requests", ProductMetricKind.Count, false, true),
        new MetricInfo(null, ApiErrors, "API server errors (5xx)", "requests", ProductMetricKind.Count, false, true),
    ];

    /// <summary>A tenant's workspace activity.</summary>
    public Task<WorkspaceActivity> ActivityAsync(Guid tenantId, CancellationToken ct = default)
        => gw.CallAsync<WorkspaceActivity>("MetricService.ActivityAsync", false, [tenantId], ct);

    /// <summary>The metric catalogue, optionally for one product.</summary>
    public Task<IReadOnlyList<MetricInfo>> CatalogueAsync(short? productId, CancellationToken ct = default)
        => gw.CallAsync<IReadOnlyList<MetricInfo>>("MetricService.CatalogueAsync", false, [productId], ct);

    public Task<(int, int)> DormantAsync(CancellationToken ct = default)
        => gw.CallAsync<(int, int)>("MetricService.DormantAsync", false, [], ct);

    public Task<IReadOnlyList<(short, string, string, decimal)>> Last24hAsync(CancellationToken ct = default)
        => gw.CallAsync<IReadOnlyList<(short, string, string, decimal)>>("MetricService.Last24hAsync", false, [], ct);

    public Task<HashSet<short>> TrackingProductsAsync(CancellationToken ct = default)
        => gw.CallAsync<HashSet<short>>("MetricService.TrackingProductsAsync", false, [], ct);

    // A code is a key: stable across releases, because reports join on it.
    // Dots, dashes and underscores are allowed so a product can namespace
    // itself ("hr.employees").
    [GeneratedRegex(@"^[a-z][a-z0-9_.\-]{1,79}$")]
    public static partial Regex CodeRx();

    /// <summary>Whether the code is one of the built-in metrics.</summary>
    static bool IsBuiltIn(string code) => BuiltIn.Any(b => b.Code == code);

    /// <summary>
    /// Checks a product's declared metrics, adding one message to
    /// <paramref name="errors"/> per problem found.
    /// </summary>
    public static void Validate(IReadOnlyList<MetricDefinition> metrics, List<string> errors)
    {
        // Every metric is checked in full and problems accumulate. Nothing returns early, so one
        // bad entry can add several messages.
        foreach (var m in metrics)
        {
            // A null code becomes empty and fails the pattern. Surrounding spaces are dropped, so
            // " hr.x " passes as "hr.x".
            var code = m.Code?.Trim() ?? "";
            // The pattern takes one letter plus 1 to 79 more, so a single letter is rejected and
            // 80 characters is the longest.
            if (!CodeRx().IsMatch(code))
            {
                errors.Add($"metric '{m.Code}': code must be 2-80 lower-case letters, digits, dots, dashes or underscores, starting with a letter");
            }
            else if (IsBuiltIn(code) || code.StartsWith(MessagesPrefix, StringComparison.Ordinal))
            {
                // Only reached for a well-formed code. Both the built-in list and the prefix are
                // compared ordinally.
                errors.Add($"metric '{m.Code}': '{code}' is built in to Alnotra; report it without declaring it");
            }
            if (string.IsNullOrWhiteSpace(m.Name) || m.Name.Trim().Length > 150)
            {
                errors.Add($"metric '{m.Code}': name is required (up to 150 characters)");
            }
            if (MetricKinds.Parse(m.Kind) is null)
            {
                errors.Add($"metric '{m.Code}': kind must be \"count\" or \"level\"");
            }
            // When the kind does not parse, this check is false, so a bad kind yields only the
            // kind message.
            if (m.Activity && MetricKinds.Parse(m.Kind) == ProductMetricKind.Level)
            {
                errors.Add($"metric '{m.Code}': an activity metric must be a count");
            }
            // A null unit or description compares as false here and passes.
            if (m.Unit?.Trim().Length > 30 || m.Description?.Trim().Length > 500)
            {
                errors.Add($"metric '{m.Code}': unit (30) or description (500) too long");
            }
        }
        // Two different shapes for one code cannot both be right.
        foreach (var dup in metrics.Where(m => m.Code is not null).GroupBy(m => m.Code.Trim(), StringComparer.Ordinal).Where(g => g.Count() > 1))
        {
            // Null codes are left out. Codes are grouped after trimming, so "x" and " x" clash,
            // and each clashing code is reported once however often it repeats.
            errors.Add($"metric '{dup.Key}' is listed twice");
        }
    }

    /// <summary>
    /// When a record happened: its window start if it has one, otherwise the
    /// last moment of its metric day (which ends 330 minutes before UTC
    /// midnight) or the time it was received, whichever is earlier.
    /// </summary>
    public static DateTime OccurredAt(ProductMetricRecord r)
    {
        if (r.WindowStartUtc is { } s)
        {
            // A window start is returned as is, even when it is later than the receipt time.
            return s;
        }
        // This is the next day's midnight minus 330 minutes minus 1 ms, so metric day D gives D at
        // 18:29:59.999. It is marked UTC because the DateOnly conversion carries no kind.
        var endOfDay = DateTime.SpecifyKind(r.MetricDate.AddDays(1).ToDateTime(TimeOnly.MinValue).AddMinutes(-330), DateTimeKind.Utc)
            .AddMilliseconds(-1);
        // A record received before that moment keeps its receipt time. A record received later is
        // pinned to the day's end.
        return r.ReceivedAtUtc < endOfDay ? r.ReceivedAtUtc : endOfDay;
    }

    /// <summary>
    /// Prints a figure: whole numbers without decimals, others with up to two.
    /// </summary>
    public static string Figure(decimal v) => v == Math.Round(v)
        ? v.ToString("#,0", CultureInfo.InvariantCulture)
        : v.ToString("#,0.##", CultureInfo.InvariantCulture);
}
