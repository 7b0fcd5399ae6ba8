namespace Alnotra.Payments.Abstractions;

/// <summary>
/// A locally-built, locally-signed webhook equivalent - structurally identical to a real inbound
/// one, but constructed on demand rather than received from the gateway. Posted to the running
/// server, so it exercises the real signature verification and the real processing pipeline end
/// to end; only the synthesis itself is testing-only.
/// </summary>
public sealed record GatewaySyntheticWebhook
{
    /// <summary>
    /// The raw body string that was signed and should be posted verbatim - not re-serialized by
    /// whatever carries it to the endpoint. Re-serializing can change details such as whitespace,
    /// which breaks the signature comparison even when every field value matches.
    /// </summary>
    public required string RawBody { get; init; }

    /// <summary>
    /// The value for this gateway's signature header, computed over <see cref="RawBody"/> exactly as
    /// it stands - the same format a real inbound request presents.
    /// </summary>
    public required string SignatureHeader { get; init; }

    /// <summary>The Content-Type value a real inbound request would present for this scheme.</summary>
    public required string ContentType { get; init; }

    /// <summary>
    /// Which gateway/event-stream scheme this belongs to - "FP" for a FluidPay-format event,
    /// "OPENPAYD" for an OpenPayd-format one - so a receiving test fixture can route it to the right
    /// ingestion endpoint.
    /// </summary>
    public required string SigningScheme { get; init; }
}
