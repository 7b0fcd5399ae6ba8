namespace Alnotra.Core.Common.Webhooks;

using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Stripe-style webhook signing. We sign two things in one header: the current unix timestamp
/// (so you can't replay a captured request) and the raw body (so it ties to this event).
/// The consumer recomputes and compares in constant time.
///
/// The signed payload is "{timestamp}.{body}" so a tampered body or a replayed old timestamp
/// both fail verification.
/// </summary>
public static class WebhookSignature
{
    /// <summary>How far the timestamp can drift before we call the request stale. Matches Stripe's 5 minutes.</summary>
    public static readonly TimeSpan DefaultTolerance = TimeSpan.FromMinutes(5);

    public const string SignatureHeader = "X-Alnotra-Signature";
    public const string EventIdHeader = "X-Alnotra-Event-Id";
    public const string EventTypeHeader = "X-Alnotra-Event-Type";
    public const string ReplayHeader = "X-Alnotra-Replay";

    /// <summary>
    /// HMAC-SHA256 over "{timestamp}.{body}", lowercase hex. The secret is the raw key string,
    /// UTF-8 encoded.
    /// </summary>
    public static string Sign(string secret, string timestamp, string body)
    {
        var payload = Encoding.UTF8.GetBytes(timestamp + "." + body);
        var key = Encoding.UTF8.GetBytes(secret);
        var mac = HMACSHA256.HashData(key, payload);
        return Convert.ToHexString(mac).ToLowerInvariant();
    }

    /// <summary>
    /// Builds the header value a delivery should carry: "t={unix},v1={hex}". One v1 for now; the
    /// "_,v1=_" shape leaves room to sign with a second secret during a rotation overlap.
    /// </summary>
    public static string Header(string secret, DateTime utcNow, string body)
    {
        // The cast keeps whole seconds only, so a time 1.9 s past a second signs as that second.
        var timestamp = ((long)(utcNow - DateTime.UnixEpoch).TotalSeconds)
            .ToString(CultureInfo.InvariantCulture);

        // Sign gets the same timestamp text that goes into the header, so a verifier can recompute
        // from the header alone.
        return "t=" + timestamp + ",v1=" + Sign(secret, timestamp, body);
    }

    /// <summary>
    /// Verifies a received signature header against a body. Constant-time per signature so
    /// that a forger cannot learn byte-by-byte via response timing.
    /// </summary>
    public static bool Verify(
        string secret,
        string header,
        string body,
        DateTime utcNow,
        TimeSpan? tolerance = null)
    {
        // A blank secret or header is refused outright and is never signed or parsed.
        if (string.IsNullOrWhiteSpace(secret) || string.IsNullOrWhiteSpace(header))
        {
            return false;
        }

        string? timestamp = null;
        var signatures = new System.Collections.Generic.List<string>();

        foreach (var part in header.Split(','))
        {
            // This splits on the first '=' only, so a value holding '=' stays whole. Parts without
            // '=' are skipped.
            var kv = part.Trim().Split('=', 2);
            if (kv.Length != 2)
            {
                continue;
            }

            if (kv[0] == "t")
            {
                // If "t" appears more than once, the last one wins.
                timestamp = kv[1];
            }
            else if (kv[0] == "v1")
            {
                signatures.Add(kv[1]);
            }
        }

        // NumberStyles.None rejects signs, spaces and separators, so "-5" or " 5" fails here.
        if (timestamp is null || signatures.Count == 0
            || !long.TryParse(timestamp, NumberStyles.None, CultureInfo.InvariantCulture, out var epoch))
        {
            return false;
        }

        var age = utcNow - DateTime.UnixEpoch.AddSeconds(epoch);
        // Duration() makes the window symmetric: a timestamp more than the tolerance in the future
        // fails just like an old one.
        if (age.Duration() > (tolerance ?? DefaultTolerance))
        {
            return false;
        }

        // The MAC covers the timestamp text exactly as received, so "0100" and "100" give
        // different MACs.
        var expected = Sign(secret, timestamp, body);
        var expectedBytes = Encoding.ASCII.GetBytes(expected);

        // Any one valid v1 is enough. Still constant-time per candidate.
        foreach (var candidate in signatures)
        {
            // Candidates are lower-cased to match Sign's output. FixedTimeEquals returns false at
            // once when the lengths differ.
            if (CryptographicOperations.FixedTimeEquals(expectedBytes, Encoding.ASCII.GetBytes(candidate.ToLowerInvariant())))
            {
                return true;
            }
        }

        return false;
    }
}
