namespace Alnotra.Core.Data.Lifecycle;

/// <summary>What an owner-closure run did.</summary>
public sealed record OwnerClosureRunResult(int Exported, int Acknowledged, int Held);
