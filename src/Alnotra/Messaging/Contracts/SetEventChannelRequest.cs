namespace Alnotra.Messaging.Contracts;

/// <summary>
/// Per-tenant override for one cross-cutting communication channel on one event.
/// </summary>
/// <param name="EventCode">The event the overrides attach to.</param>
/// <param name="Channel">`EMAIL` or `WHATSAPP` — cross-cutting channels only.</param>
/// <param name="Enabled">The override's value: on (`true`) or off (`false`).</param>
public sealed record SetEventChannelRequest(string EventCode, string Channel, bool Enabled);
