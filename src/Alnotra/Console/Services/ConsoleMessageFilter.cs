namespace Alnotra.Console.Services;

/// <summary>
/// Filters for the message log.
/// </summary>
public sealed record ConsoleMessageFilter(
    string? Channel,
    string? Status,
    string? From,
    string? To,
    int Page);
