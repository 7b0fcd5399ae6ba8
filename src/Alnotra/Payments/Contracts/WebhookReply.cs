namespace Alnotra.Payments.Contracts;

/// <summary>
/// The three answers a webhook can get: processed, ignored (an inert 200) or unverified (a 401).
/// </summary>
public enum WebhookReply
{
    Processed = 1,
    Ignored = 2,
    Unverified = 3,
}
