using System.Buffers.Binary;
using System.Security.Cryptography;
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Common.Results;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Security;

/// <summary>A started step-up: the challenge, where the code went and how long it lasts.</summary>
public sealed record StepUpStarted(Guid ChallengeId, Channel Channel, string MaskedDestination, int ExpiryMinutes);

/// <summary>
/// Proves the signed-in holder answers the channel they claim, before a
/// consequential action runs.
/// </summary>
public sealed class StepUpService(IOpsGateway gw)
{
    /// <summary>How long a code stays valid.</summary>
    public const int ExpiryMinutes = 10;

    /// <summary>The period <see cref="MaxPerWindow"/> counts over.</summary>
    public static readonly TimeSpan Window = TimeSpan.FromMinutes(15);

    /// <summary>Wrong guesses allowed per code.</summary>
    public const byte MaxAttempts = 5;

    /// <summary>Codes that may be asked for within one <see cref="Window"/>.</summary>
    public const int MaxPerWindow = 3;

    public const string WrongCode = "That code is not right.";

    /// <summary>
    /// One message covers both an expired code and an already-spent one.
    /// </summary>
    public const string ExpiredCode = "That code has expired or was already used. Ask for a new one.";

    public const string TooMany = "Too many wrong codes. Ask for a new one.";

    /// <summary>
    /// How long before another code may be asked for.
    /// </summary>
    public static readonly TimeSpan ResendAfter = TimeSpan.FromSeconds(30);

    /// <summary>
    /// Begins a step-up and sends a code to one of the holder's channels.
    /// </summary>
    /// <param name="userId">Holder whose channels receive the code.</param>
    /// <param name="action">Stable action key; a challenge bound to one does not pass another.</param>
    /// <param name="actionText">Human description shown on the code screen.</param>
    /// <param name="productId">Optional product context shown on the code screen.</param>
    /// <param name="preferWhatsApp">Caller intent only.</param>
    /// <param name="ip">IP recorded against the challenge.</param>
    public Task<Result<StepUpStarted>> StartAsync(
        Guid userId, string action, string actionText, short? productId,
        bool preferWhatsApp = false, string? ip = null, CancellationToken ct = default) =>
        gw.CallAsync<Result<StepUpStarted>>("StepUpService.StartAsync", true, [action, actionText, productId, preferWhatsApp, ip], ct);

    /// <summary>
    /// Verifies and consumes a code. <paramref name="challengeId"/> and
    /// <paramref name="action"/> must both match the challenge being spent, so a
    /// code minted for one action cannot be presented against another.
    /// </summary>
    public Task<Result> VerifyAsync(Guid userId, Guid challengeId, string action, string code, CancellationToken ct = default) =>
        gw.CallAsync<Result>("StepUpService.VerifyAsync", true, [challengeId, action, code], ct);

    /// <summary>
    /// The fixed action key for cancelling a tenant's subscription.
    /// </summary>
    public static string CancelAction(Guid tenantId) => "subscription.cancel:" + tenantId.ToString("N");

    /// <summary>
    /// Masks a destination for display: an e-mail keeps its first letter and
    /// domain, anything else its last four characters.
    /// </summary>
    public static string Mask(string address)
    {
        // Only the first '@' counts, and a null address throws here.
        var at = address.IndexOf('@', StringComparison.Ordinal);
        // A leading '@' (index 0) or no '@' at all (-1) falls through to the last-four rule.
        if (at > 0)
        {
            // At least one bullet is written even for a one-letter local part. Everything from the
            // '@' on is kept, so a five-letter local part shows its first letter and four bullets.
            return $"{address[0]}{new string('•', Math.Max(1, at - 1))}{address[at..]}";
        }
        // Four characters or fewer are returned unmasked. A ten-character number shows six
        // bullets, then its last four.
        return address.Length > 4 ? new string('•', address.Length - 4) + address[^4..] : address;
    }
}
