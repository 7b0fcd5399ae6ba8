/*
 * Immutable record of a suppressed address, its channel and reason, with an optional source
 * inbound message id.
 */
using System;

namespace Alnotra.Messaging.Contracts;

public sealed record SuppressedAddressDto(
    long SuppressedAddressId,
    string Channel,
    string AddressMasked,
    DateTime RecordedAtUtc,
    string Reason,
    long? SourceInboundMessageId
);
