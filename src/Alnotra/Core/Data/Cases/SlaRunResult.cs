namespace Alnotra.Core.Data.Cases;

/// <summary>The per-tick result of an SLA evaluation pass.</summary>
/// <param name="Escalated">Cases escalated in this pass.</param>
/// <param name="Breached">Cases whose SLA was breached in this pass.</param>
/// <param name="AutoClosed">Cases closed automatically in this pass.</param>
public sealed record SlaRunResult(int Escalated, int Breached, int AutoClosed);
