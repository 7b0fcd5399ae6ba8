using System;
using System.Collections.Generic;

namespace Alnotra.Console.Services;

/// <summary>One page of the log plus the cost and date range.</summary>
public sealed record ConsoleMessageLog(
    IReadOnlyList<ConsoleMessageRow> Rows,
    int Total,
    int Page,
    int PageSize,
    decimal Cost,
    DateOnly From,
    DateOnly To);
