using System;

namespace Alnotra.Console.Services;

/// <summary>One row of the message log.</summary>
public sealed record ConsoleMessageRow(
    long Id,
    DateTime QueuedAtUtc,
    string Channel,
    string Event,
    string Recipient,
    string Status,
    DateTime? SentAtUtc,
    decimal Cost,
    string? Problem);
