namespace Alnotra.Core.Data.Ops;
/// <summary>One go/no-go check.</summary>
public sealed record ReadinessResult(string Name, bool Ok, int DurationMs, string? Detail, string? Proves);
