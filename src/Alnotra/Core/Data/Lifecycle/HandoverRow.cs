using System;

namespace Alnotra.Core.Data.Lifecycle;

/// <summary>Row for a handover note.</summary>
public sealed record HandoverRow(
    long Id,
    string Category,
    string Body,
    bool IsPinned,
    string AuthorName,
    Guid? AuthorId,
    DateTime CreatedAtUtc);
