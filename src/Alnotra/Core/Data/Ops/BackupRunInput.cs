namespace Alnotra.Core.Data.Ops;

/// <summary>Recording a new backup/maintenance run.</summary>
public sealed record BackupRunInput(
    string Kind,
    string? Target,
    string Outcome,
    DateTime? StartedAtUtc,
    DateTime? FinishedAtUtc,
    long? SizeBytes,
    string? Location,
    string? Message,
    string? Host);
