namespace Alnotra.Core.Data.Lifecycle;

/// <summary>Counts from one trial-lifecycle pass.</summary>
public sealed record TrialRunResult(int TrialsStarted, int Reminders, int Expired, int Restored);
