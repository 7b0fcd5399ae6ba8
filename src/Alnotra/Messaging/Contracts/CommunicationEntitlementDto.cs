/*
 * Immutable record of one tenant's communication entitlement: an overall enabled flag, one allowed
 * flag per channel, and an optional restriction reason.
 */
namespace Alnotra.Messaging.Contracts;

public sealed record CommunicationEntitlementDto(
    Guid TenantId,
    string TenantName,
    bool HasRow,
    bool IsEnabled,
    bool SmsAllowed,
    bool WhatsAppAllowed,
    bool EmailAllowed,
    bool PushAllowed,
    bool InAppAllowed,
    string? RestrictionReason,
    DateTime? UpdatedAtUtc);
