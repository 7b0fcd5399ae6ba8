namespace Alnotra.Core.Data.Ops;

/// <summary>
///     Outcome of a single <c>audit anchor</c> call: how many findings landed in the external sink,
///     how many failed, and where the anchor went.
/// </summary>
/// <param name="Exported">Findings written to the external sink in this call.</param>
/// <param name="Failed">Findings whose external-sink write failed.</param>
/// <param name="Target">Target reported by the adapter.</param>
public sealed record AnchorResult(int Exported, int Failed, string Target);
