namespace Alnotra.Messaging.Communication;

/// <summary>
/// The shapes used for one push notification through FCM HTTP v1: the outcome of a send and the
/// service-account credential it is made with.
/// </summary>
public sealed class FcmClient
{
    /// <param name="IsRetryable">Whether the failure is transient and worth another attempt.</param>
    /// <param name="TokenIsDead">Whether the device token is no longer valid.</param>
    public sealed record FcmSendResult(bool Succeeded, string? MessageId, string? Error,
        bool IsRetryable, bool TokenIsDead);

    /// <summary>
    /// All four values are declared non-nullable strings, so a credential is expected to carry a
    /// project, client email, PEM key and token URI.
    /// </summary>
    public sealed record FcmCredential(string ProjectId, string ClientEmail,
        string PrivateKeyPem, string TokenUri);
}
