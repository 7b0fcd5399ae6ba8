/*
 * Immutable positional record holding delivery counts for one event code on one channel.
 */
namespace Alnotra.Messaging.Contracts;

public sealed record MessageDeliveryEventDto(
    string EventCode,
    string Channel,
    int Total,
    int Sent,
    int Unsuccessful,
    int InFlight);
