namespace Alnotra.Core.Data.Billing;

/// <summary>
/// The action queue's refinements. ProductId and Q are file-scoped on the resolver (upstream
/// platform): a product has no file of its own, its owners are the upstream system's, and the
/// string-product input is matched against file id or name, both of which the mirror holds.
/// </summary>
public sealed record DunningQueueFilter(short? ProductId = null, bool EscalatedOnly = false, bool PausedOnly = false, string? Q = null);
