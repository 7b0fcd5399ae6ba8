/*
 * Immutable record of a tenant's done and total step counts, percent, step states and optional
 * dismissal time.
 */
using System;
using System.Collections.Generic;

namespace Alnotra.Core.Data.Content;

public sealed record ChecklistView(
    Guid TenantId,
    int Done,
    int Total,
    int Percent,
    IReadOnlyList<StepState> Steps,
    DateTime? DismissedAtUtc = null
);
