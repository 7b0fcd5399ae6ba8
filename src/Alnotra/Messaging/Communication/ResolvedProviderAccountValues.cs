namespace Alnotra.Messaging.Communication;

/// <summary>
/// A provider account with its secret already decrypted, passed as values rather than as the
/// entity so the decrypted <see cref="ApiKey"/> is never mistaken for a column.
/// </summary>
public sealed record ResolvedProviderAccountValues(
    int ProviderAccountId,
    string ProviderCode,
    string? BaseUrl,
    string? ApiKey,
    string? WabaNumber,
    string? SmsSenderId,
    string? SmsEntityId,
    int TimeoutSeconds);
