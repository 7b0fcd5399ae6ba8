using Alnotra.Core.Data.Entities;
using Alnotra.Core.Data.Ops;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Ops;

/// <summary>An uptime probe with its component and live figures.</summary>
  public sealed record UptimeProbeRow(UptimeProbe Probe, string Component, string Product,
                                      decimal? Uptime24h, decimal? Uptime30d, int Checks24h);
