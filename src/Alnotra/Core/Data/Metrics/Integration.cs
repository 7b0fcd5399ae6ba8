namespace Alnotra.Core.Data.Metrics;

/// <summary>An external integration's status, as reported.</summary>
public sealed record IntegrationInput(string Type, string? Provider, string Status,
    DateTime? LastSyncAtUtc = null, string? Detail = null, string? UnitCode = null);

/// <summary>One integration with its current status.</summary>
public sealed record IntegrationView(string Code, string? UnitCode, string Type, string? Provider,
    string Status, DateTime? LastSyncAtUtc, string? Detail, DateTime StatusChangedAtUtc, DateTime UpdatedAtUtc);

/// <summary>
/// Carries the status held before the save next to the saved view, so callers can compare the two.
/// </summary>
public sealed record IntegrationSaved(IntegrationView Integration, string PreviousStatus);
