namespace Alnotra.Core.Data.Ops;

using System;
using Alnotra.Core.Common.Enums;

/// <summary>Issues, complaints and tickets, read.</summary>
public sealed record WorkCase(
    Guid Id,
    string Token,
    CaseType Type,
    string Subject,
    CaseStatus Status,
    CasePriority Priority,
    DateTime? DueUtc,
    bool Breached,
    DateTime CreatedAtUtc);
