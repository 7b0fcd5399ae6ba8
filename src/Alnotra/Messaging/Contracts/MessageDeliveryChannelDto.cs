/*
 * Immutable positional record holding delivery counts and a success-rate percentage for one
 * channel.
 */
namespace Alnotra.Messaging.Contracts;

public sealed record MessageDeliveryChannelDto(
    string Channel,
    int Total,
    int Sent,
    int Delivered,
    int Unsuccessful,
    int InFlight,
    decimal SuccessRatePercentage);
