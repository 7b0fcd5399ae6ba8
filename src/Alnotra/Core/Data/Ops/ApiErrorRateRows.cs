using System;

namespace Alnotra.Core.Data.Ops;

// Per-workspace error rate for one bucket window.
public sealed record WorkspaceErrorRate(Guid TenantId, string? Workspace, string Product, decimal Requests,
    decimal Errors, decimal RatePercent, byte Severity);

// Platform-wide API traffic error-rate thresholds.
public sealed record ApiErrorThresholds(int MinRequests, int WarningPercent, int CriticalPercent,
    int WindowMinutes);
