using System;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// A one-shot form OTP. <b>code_hash stores an Argon2id OUTPUT
/// (<c>$argon2id$v=19$m=…,t=…,p=…$salt$hash</c>), never a bare hash and never
/// the code, this deliberately supersedes the phone flow's salted-hash
/// choice, which was correct for that flow's own uncapped, self-paced attempt
/// loop and is unsound here</b>. The write path and the verify
/// primitive belong with OTP's own redesign slice, not this entity's.
/// <c>ip_hash</c> is IPv6/v4-neutral text.
/// </summary>
public class FormOtpChallenge
{
    public Guid Id { get; set; }
    public string FormCode { get; set; } = default!;
    public Guid SessionId { get; set; }        // byte-stable FormChallengeSessionId

    /// <summary>1=phone 2=email, matches <c>IOtpPipeline.cs</c>'s <c>VerifyChannel</c> values.</summary>
    public byte Channel { get; set; }
    /// <summary>
    /// A phone number or an email address, according to Channel.
    /// </summary>
    public string Destination { get; set; } = default!;

    /// <summary>The Argon2id OUTPUT string, not a bare hash.</summary>
    public byte[] CodeHash { get; set; } = default!;

    /// <summary>
    /// Compared with MaxAttempts; a byte easily holds the cap of 5.
    /// </summary>
    public byte Attempts { get; set; }

    /// <summary>Must equal server constant 5.</summary>
    public byte MaxAttempts { get; set; }

    public DateTime ExpiresAtUtc { get; set; }
    /// <summary>
    /// Verifying and spending the proof are stamped separately, so one verification can be used
    /// only once.
    /// </summary>
    public DateTime? VerifiedAtUtc { get; set; }
    public DateTime? ProofUsedAtUtc { get; set; }
    /// <summary>
    /// The row can exist before the code is delivered.
    /// </summary>
    public bool Sent { get; set; }
    public string? IpHash { get; set; }
    public DateTime CreatedAtUtc { get; set; }
}
