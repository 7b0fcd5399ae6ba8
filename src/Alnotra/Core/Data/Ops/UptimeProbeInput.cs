using Alnotra.Core.Data.Ops;
using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Ops;

/// <summary>One uptime probe, mapped to a component.</summary>
/// <param name="Id">Probe id.</param>
/// <param name="ComponentId">Component the probe belongs to.</param>
/// <param name="Name">Display name.</param>
/// <param name="Url">Endpoint URL checked each cycle.</param>
/// <param name="Method">HTTP verb.</param>
/// <param name="ExpectedStatus">Expected HTTP status.</param>
/// <param name="ExpectedText">Substring the body must contain to count as up, else null (status-only).</param>
/// <param name="TimeoutSeconds">Request timeout.</param>
/// <param name="IntervalMinutes">Probe cadence.</param>
/// <param name="FailuresToOpen">Consecutive failures before an incident opens.</param>
/// <param name="SuccessesToResolve">Consecutive successes before an opened incident is resolved.</param>
/// <param name="OpenImpact">Impact stamped on an opened incident.</param>
/// <param name="IsActive">False rests the probe.</param>
public sealed record UptimeProbeInput(
    int?          Id,
    int           ComponentId,
    string        Name,
    string        Url,
    string        Method,
    short         ExpectedStatus,
    string?       ExpectedText,
    byte          TimeoutSeconds,
    short         IntervalMinutes,
    byte          FailuresToOpen,
    byte          SuccessesToResolve,
    IncidentImpact OpenImpact,
    bool          IsActive);
