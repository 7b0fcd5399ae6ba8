/*
 * Holds webhook verification settings keyed by the Communication:Webhook section name, defaulting
 * to x-signature and x-timestamp headers, a 15-minute maximum age and a 262,144-byte (256 KiB)
 * body limit.
 */
namespace Alnotra.Messaging.Communication;

public sealed class CommunicationWebhookSettings
{
    public const string SectionName = "Communication:Webhook";

    public string SignatureHeader { get; set; } = "x-signature";
    public string TimestampHeader { get; set; } = "x-timestamp";
    public string? SignatureSecret { get; set; }
    public bool RequireTimestamp { get; set; }
    public bool SignatureIncludesTimestamp { get; set; }
    public List<string> AllowedSourceAddresses { get; set; } = [];
    public int MaxAgeMinutes { get; set; } = 15;
    public int MaxBodyBytes { get; set; } = 262_144;
}
