using System;

namespace Alnotra.Core.Data.Entities;

/// <summary>Header form-artefact table. For a REJECT
/// moderation rejection alongside the initial insert verdicts (persist
/// first to have durable contact before a provably-slow upstream can return
/// UpstreamError).</summary>
public class FormRejection
{
    public long Id { get; set; }
    public string FormCode { get; set; } = default!;
    /// <summary>
    /// Free text rather than an enum, so a new kind or reason needs no schema change.
    /// </summary>
    public string Kind { get; set; } = default!;
    public string Reason { get; set; } = default!;

    /// <summary>SHA-256 of the remote peer address string.</summary>
    public string? IpHash { get; set; }

    /// <summary>SHA-256 of the User-Agent header value.</summary>
    public string? UserAgentHash { get; set; }

    /// <summary>
    /// Only a time is kept; the peer and browser appear only as hashes.
    /// </summary>
    public DateTime AtUtc { get; set; }
}
