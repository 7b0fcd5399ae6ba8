namespace Alnotra.Console.Services;

/// <summary>Slim view of a freshly-minted workspace invitation, returned to the operator after invite-create.</summary>
public sealed record InvitationCreated(
    Guid Id,
    Guid TenantId,
    string FullName,
    string Phone,
    string? Email,
    string Role,
    string Status,
    DateTime ExpiresAtUtc,
    DateTime CreatedAtUtc,
    DateTime? AcceptedAtUtc,
    string Link,
    long? MessageId);

/// <summary>One client-action button to attach to a workspace invite. <c>Kind</c> names the action; <c>Payload</c> is optional.</summary>
public sealed record ClientActionWire(string Kind, string? Payload);
