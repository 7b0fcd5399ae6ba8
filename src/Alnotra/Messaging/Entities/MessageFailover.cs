namespace Alnotra.Messaging.Entities;

/// <summary>
/// A message that could not be sent as requested — almost always a template token
/// carrying no value. The intact payload is stored and NOTHING is delivered until it is
/// repaired.
///
/// <para/>Carries no title or body: the pending message's <i>identity</i> is already the
/// notifications-log row (same <see cref="NotificationLogId"/>).
/// <see cref="PayloadEncrypted"/> holds the payload that could NOT be rendered and is what
/// a retry re-renders once the supplying system or the template is fixed.
/// </summary>
public class MessageFailover
{
    /// <summary>The notifications-log row this failover drives.</summary>
    public long NotificationLogId { get; set; }

    /// <summary>
    /// Owning tenant. Denormalised from the log row so the operator queue and retention
    /// sweep filter and delete without a join into the logging schema.
    /// </summary>
    public Guid TenantId { get; set; }

    /// <summary>Which product's event this was — the codes differ per product.</summary>
    public short? ProductId { get; set; }

    /// <summary>The event code whose send failed.</summary>
    public string? TemplateCode { get; set; }

    /// <summary>BCP-47 as given by the caller.</summary>
    public string? LanguageCode { get; set; }

    /// <summary>
    /// <c>Customer</c> or <c>WatchClient</c>. Denormalised from the log row because the
    /// queue orders by it.
    /// </summary>
    public string? RecipientType { get; set; }

    /// <summary>
    /// The token payload that FAILED to render, encrypted. Decrypted only at retry.
    /// </summary>
    public string? PayloadEncrypted { get; set; }

    /// <summary>
    /// Why the send was parked, verbatim, when a reason was given.
    /// </summary>
    public string? Detail { get; set; }

    /// <summary>The originator's record type for the finding, when it supplied one.</summary>
    public string? RelatedEntityName { get; set; }

    /// <summary>
    /// Originator's own handle for the finding. Denormalised alongside
    /// <see cref="RelatedEntityName"/> so a page of the queue needs no second lookup.
    /// </summary>
    public string? RelatedEntityId { get; set; }

    /// <summary>
    /// Pointers into the originator's records. Null when the originator did not supply
    /// them.
    /// </summary>
    public Guid? CustomerId { get; set; }
    /// <summary>
    /// Like CustomerId, this is null when the originator did not supply it. A retry re-renders from
    /// PayloadEncrypted, so these pointers only locate the originator's records.
    /// </summary>
    public short? WatchProductId { get; set; }
    /// <summary>
    /// Nullable independently of WatchProductId. Nothing in this type forces the pair to be set
    /// together, so a reader must handle either one being null on its own.
    /// </summary>
    public Guid? WatchApiClientId { get; set; }

    /// <summary>
    /// Set when a retry SUCCEEDED — links this (now closed) failover to the fresh
    /// notifications-log row the re-render produced.
    /// </summary>
    public long? NextNotificationLogId { get; set; }

    /// <summary>The channels still to be tried, in order.</summary>
    public string RemainingChannels { get; set; } = "";

    /// <summary>
    /// <c>Open</c> or <c>Closed</c> — the lifecycle of <i>this decision</i>.
    /// </summary>
    public string Status { get; set; } = "Open";

    /// <summary>When this decision was recorded.</summary>
    public DateTime CreatedAtUtc { get; set; }

    /// <summary>Single close-time write; null while open and unresolved.</summary>
    public DateTime? ClosedAtUtc { get; set; }
}
