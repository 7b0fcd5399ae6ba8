/*
 * Records whether a gate allows something, an optional UTC time to defer until, and the reason.
 */
namespace Alnotra.Messaging.Communication;

public sealed record ChannelGateDecision(
    bool Allowed,
    DateTime? DeferUntilUtc,
    string Reason);
