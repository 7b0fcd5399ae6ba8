/*
 * Save input with the entitlement flags and reason, but no tenant id, name or timestamp.
 */
namespace Alnotra.Messaging.Contracts;

public sealed record SaveCommunicationEntitlementRequest(
    bool IsEnabled,
    bool SmsAllowed,
    bool WhatsAppAllowed,
    bool EmailAllowed,
    bool PushAllowed,
    bool InAppAllowed,
    string? RestrictionReason);
