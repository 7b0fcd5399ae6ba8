namespace Alnotra.Core.Data.Ops;

using System;
using Alnotra.Core.Common.Enums;

/// <summary>LGPD data-subject requests, read.</summary>
public sealed record WorkDataRequest(
    Guid Id,
    string Token,
    DataRequestType Type,
    DataRequestStatus Status,
    DateTime DueAtUtc,
    bool Overdue);
