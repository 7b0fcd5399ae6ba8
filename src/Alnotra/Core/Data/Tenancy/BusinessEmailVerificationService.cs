using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;

namespace Alnotra.Core.Data.Tenancy;

// What "It's my email — send me a code" returns — NEVER the code
public sealed record EmailCodeSent(Guid ChallengeId, string MaskedEmail, int ExpiryMinutes);

public sealed class BusinessEmailVerificationService
{
    public const int ExpiryMinutes = 15;
    /// <summary>
    /// Held as a byte, so any attempt limit set here must fit 0–255.
    /// </summary>
    public const byte MaxAttempts = 5;
}
