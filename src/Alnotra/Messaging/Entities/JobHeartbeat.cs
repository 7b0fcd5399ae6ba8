namespace Alnotra.Messaging.Entities;

/// <summary>
/// One heartbeat row per walker/worker, upserted on every tick. Monitoring alerts when
/// <c>LastBeatAt</c> is older than <see cref="ExpectedIntervalSeconds"/> × a grace factor.
/// </summary>
public class JobHeartbeat
{
    public string JobName { get; set; } = null!;
    public DateTime LastBeatAt { get; set; }

    /// <summary>Null if this walker has never completed a successful run.</summary>
    public DateTime? LastSuccessAt { get; set; }

    public int? LastDurationMs { get; set; }
    public int? LastItemsAffected { get; set; }
    public int ConsecutiveFailures { get; set; }
    public string? LastError { get; set; }
    /// <summary>
    /// 3600 seconds is one hour. With a grace factor of 2, an alert would fire once LastBeatAt is
    /// more than two hours old.
    /// </summary>
    public int ExpectedIntervalSeconds { get; set; } = 3600;
}
