using Alnotra.Core.Data.Ops;

namespace Alnotra.Core.Data.Ops;

/// <summary>Result of one HTTP availability probe.</summary>
/// <param name="Ok">True when the probe succeeded.</param>
/// <param name="StatusCode">Raw HTTP status, else null when the call threw before a response.</param>
/// <param name="LatencyMs">Call duration in milliseconds.</param>
/// <param name="Error">Failure description, else null.</param>
public sealed record ProbeOutcome(bool Ok, short? StatusCode, int LatencyMs, string? Error);
