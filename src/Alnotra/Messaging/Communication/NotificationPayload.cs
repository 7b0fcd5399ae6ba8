namespace Alnotra.Messaging.Communication;

/// <summary>
/// The rendered result of one template: its body, subject and the tokens it was rendered with.
/// </summary>
public sealed record NotificationPayload(string? Body, string? Subject, IReadOnlyDictionary<string, string>? Tokens)
{
    /// <summary>
    /// The token key under which the caller's event code is carried in the token map.
    /// </summary>
    public const string EventCodeToken = "__eventCode";

    /// <summary>
    /// Null when Tokens is null or lacks the key, so an absent event code is never an error.
    /// </summary>
    public string? EventCode => Tokens is not null && Tokens.TryGetValue(EventCodeToken, out var code) ? code : null;
}
