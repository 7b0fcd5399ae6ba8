using System;
using System.Collections.Generic;

namespace Alnotra.Messaging.Contracts;

public class NotificationTemplateDto
{
    public int TemplateId            { get; set; }
    public string? Code              { get; set; }
    public string? Channel           { get; set; }
    public string? Subject           { get; set; }
    public string? BodyTemplate      { get; set; }
    public bool IsActive             { get; set; }
    public bool IsSystemDefault      { get; set; }
    public bool OverridesSystemDefault { get; set; }
    /// <summary>
    /// Starts as an empty list, so a template with no tokens serialises as an empty array. An
    /// explicit JSON null for Tokens still replaces it with null.
    /// </summary>
    public List<string> Tokens       { get; set; } = new();
    public string? LanguageCode      { get; set; }
    /// <summary>
    /// Classifies the template's business scope. Code is
    /// the stable identity; Category is filterable UI grouping.
    /// Examples: "License", "Messaging", "Lifecycle", "Operator".
    /// </summary>
    public string? Category          { get; set; }
}

public class CreateNotificationTemplateRequest
{
    /// <summary>
    /// Stable identity the rest of the system looks up by (e.g.
    /// "LICENSE_INVOICE_READY").
    /// </summary>
    public string? Code              { get; set; }
    public string? Channel           { get; set; }
    public string? Subject           { get; set; }
    public string? BodyTemplate      { get; set; }
    /// <summary>
    /// One of: BODY (default), HEADER, FOOTER, SUBJECT. Drives where
    /// the rendered template is placed in the message.
    /// </summary>
    public string? Category          { get; set; }
    public string? LanguageCode      { get; set; }
}

public class UpdateNotificationTemplateRequest
{
    /// <summary>
    /// Subject and BodyTemplate are optional on update. Callers normally
    /// submit values loaded from the get endpoint or supplied by an operator,
    /// which is what allows independent per-template subjects. A null value
    /// leaves the corresponding existing value untouched so the same endpoint
    /// remains safe for activation-only updates.
    /// </summary>
    public string? Subject           { get; set; }
    public string? BodyTemplate      { get; set; }
    /// <summary>
    /// Defaults to true, so an update body that omits IsActive activates the template. A caller
    /// editing only Subject or BodyTemplate of an inactive template must send false to keep it
    /// inactive.
    /// </summary>
    public bool IsActive             { get; set; } = true;
    /// <summary>See CreateNotificationTemplateRequest.Category. Used by category-toggle save flows.</summary>
    public string? Category          { get; set; }
}

/// <summary>
/// One row of the operator notification log.
/// The body is intentionally not surfaced here — operators see enough
/// to triage (recipient, status, error detail) without the log
/// becoming a place to read customer content.
/// </summary>
public class NotificationLogDto
{
    public long NotificationLogId            { get; set; }
    /// <summary>
    /// Nullable because a queued message carries its own Subject and Body and need not come from a
    /// template. TemplateId and TemplateCode can therefore both be absent.
    /// </summary>
    public int? TemplateId                   { get; set; }
    public string? TemplateCode              { get; set; }
    public string? Channel                   { get; set; }
    public string? RecipientType             { get; set; }
    /// <summary>
    /// The null! initialiser only silences nullable analysis. A row built without assigning
    /// RecipientAddress or Status still holds null, so producers must set both.
    /// </summary>
    public string RecipientAddress           { get; set; } = null!;
    public string? RelatedEntityName         { get; set; }
    public string? RelatedEntityId           { get; set; }
    /// <summary>
    /// Nullable because a message may be queued with only a RecipientAddress and no customer.
    /// </summary>
    public Guid? RecipientCustomerId         { get; set; }
    public string Status                     { get; set; } = null!;
    public string? ProviderMessageId         { get; set; }
    public string? ErrorDetail               { get; set; }
    public DateTime QueuedAtUtc              { get; set; }
    public DateTime? SentAtUtc               { get; set; }
    public int AttemptCount                  { get; set; }
}

/// <summary>
/// Filters and pagination for the notifications log viewer. Defaults are
/// conservative — 50 rows per page, status not constrained — so a portal
/// page or API caller can safely call this endpoint without arguments.
/// All time bounds are interpreted as UTC and refer to QueuedAtUtc.
/// </summary>
public class NotificationLogQuery
{
    public string? Status                    { get; set; }
    public string? Channel                   { get; set; }
    public string? TemplateCode              { get; set; }
    public string? RelatedEntityName         { get; set; }
    public string? RelatedEntityId           { get; set; }
    public DateTime? FromUtc                 { get; set; }
    public DateTime? ToUtc                   { get; set; }
    /// <summary>
    /// PageNumber starts at 1. With the defaults, page 1 holds the first 50 rows, and page 3 at the
    /// same size holds rows 101–150.
    /// </summary>
    public int PageNumber                    { get; set; } = 1;
    public int PageSize                      { get; set; } = 50;
}

/// <summary>A file staged for email attachment. References
/// Alnotra.Network.MessageAttachment.Id; the sender resolves the bytes and
/// passes them to the provider.</summary>
public sealed record NotificationAttachmentInput(
    Guid FileId,
    string FileName,
    string ContentType,
    long SizeBytes);

/// <summary>
/// Wire envelope for a message sent via Alnotra transactional messaging.
/// The recipient is transient — never persisted — and the
/// per-channel address map lives here on the queue row only, used at
/// retry time.
/// </summary>
public sealed record MessageFailoverPayload(
    string To,
    Dictionary<string, string> AddressByChannel,
    Dictionary<string, string> Tokens);

/// <summary>
/// Notification-enqueue request. A caller may pass a
/// <see cref="RecipientCustomerId"/> and/or a <see cref="RecipientAddress"/>
/// that bypasses lookup.
/// </summary>
public class QueueNotificationRequest
{
    public IReadOnlyList<NotificationAttachmentInput>? Attachments { get; set; }
    public string? Channel                          { get; set; }
    public string? RecipientType                    { get; set; }
    public string? RecipientAddress                 { get; set; }
    /// <summary>
    /// Like the log row, Subject and Body use null!. An omitted value deserialises as null despite
    /// the non-nullable type, so the type alone does not guarantee a value.
    /// </summary>
    public string Subject                           { get; set; } = null!;
    public string Body                              { get; set; } = null!;
    public string? RelatedEntityName                { get; set; }
    public string? RelatedEntityId                  { get; set; }
    public Guid? RecipientCustomerId                { get; set; }
    /// <summary>
    /// Body-rendering category (HEADER / BODY / FOOTER / SUBJECT). When
    /// null/empty, defaults to BODY.
    /// </summary>
    public string? Category                         { get; set; }
}

/// <summary>
/// Operator-facing snapshot of what the notification queue looks like
/// at the moment of the call. Counts are over recent rows so the
/// response is bounded — the operator dashboard only needs to know
/// "anything stuck?".
/// </summary>
public class NotificationQueueHealthDto
{
    public int Queued                                { get; set; }
    public int Sending                               { get; set; }
    public int Failed                                { get; set; }
    public int Abandoned                             { get; set; }
    public int HeldForCredit                         { get; set; }
    public int AwaitingReconciliation                { get; set; }
    public int DeliveredLast24Hours                  { get; set; }
    public int SentLast24Hours                       { get; set; }
    /// <summary>
    /// Nullable so the snapshot can report no oldest time when nothing is queued.
    /// </summary>
    public DateTime? OldestQueuedAtUtc               { get; set; }
}

// ---------------------------------------------------------------------------
// In-app notifications. Contract records are the API ↔ Web wire
// shape.
// ---------------------------------------------------------------------------

/// <summary>
/// One in-app alert for the portal bell / messages page. Read-only wire shape.
/// </summary>
public sealed record InAppMessageDto(
    long InAppMessageId,
    long NotificationLogId,
    string Title,
    string Body,
    string? RelatedEntityName,
    string? RelatedEntityId,
    DateTime CreatedAtUtc,
    DateTime? ReadAtUtc,
    DateTime? DismissedAtUtc)
{
    /// <summary>Derived convenience mirror of <see cref="ReadAtUtc"/>.</summary>
    public bool IsRead => ReadAtUtc is not null;
}

/// <summary>Paginated inbox read.</summary>
public sealed record InAppInboxDto(
    IReadOnlyList<InAppMessageDto> Messages,
    int Unread,
    int TotalCount);

/// <summary>Cheap bell-badge poll envelope.</summary>
public sealed record InAppUnreadCountDto(int Unread);
