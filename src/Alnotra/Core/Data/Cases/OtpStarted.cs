namespace Alnotra.Core.Data.Cases;

/// <summary>
/// Outcome of starting an email-verification challenge for a portal submitter.
/// </summary>
public sealed record OtpStarted(Guid ChallengeId, string Code, string Destination, int ExpiryMinutes);
