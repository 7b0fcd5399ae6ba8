/*
 * Immutable request pairing an inbound message id with a suppression reason.
 */
namespace Alnotra.Messaging.Contracts;

public sealed record SuppressAddressRequest(
    long InboundMessageId,
    string Reason
);
