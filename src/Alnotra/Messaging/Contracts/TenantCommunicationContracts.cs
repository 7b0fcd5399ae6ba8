using System;
using System.Collections.Generic;

namespace Alnotra.Messaging.Contracts;

/// <summary>
/// A tenant's communication-channel / event-preference configuration as
/// returned by <c>GET /0/messaging/tenant-communication-settings</c>.
/// </summary>
public sealed record TenantCommunicationSettingsDto(
    bool IsEnabled,
    bool SmsEnabled,
    bool WhatsAppEnabled,
    bool EmailEnabled,
    bool PushEnabled,
    bool InAppEnabled,
    TimeOnly? QuietHoursStart,
    TimeOnly? QuietHoursEnd,
    string? QuietHoursTimeZoneId,
    int DailySmsCap,
    int DailyWhatsAppCap,
    bool UsesOwnProviderAccount,
    bool HasSavedSettings,
    IReadOnlyList<TenantEventChannelDto> Events,
    string? PreferredLanguageCode = null);

/// <summary>One row of a tenant's event x channel preference matrix.</summary>
public sealed record TenantEventChannelDto(
    string EventCode,
    string Channel,
    bool Enabled,
    bool IsWired,
    bool IsLocked = false);

/// <summary>
/// The request body for <c>PUT /0/messaging/tenant-communication-settings</c>
/// (and its <c>POST</c> alias). Mirrors <c>TenantCommunicationSettingsDto</c>
/// minus the read-only projection fields (<c>UsesOwnProviderAccount</c>,
/// <c>HasSavedSettings</c>, <c>Events</c>, <c>PreferredLanguageCode</c>).
/// </summary>
public sealed record SaveTenantCommunicationSettingsRequest(
    bool IsEnabled,
    bool SmsEnabled,
    bool WhatsAppEnabled,
    bool EmailEnabled,
    bool PushEnabled,
    bool InAppEnabled,
    TimeOnly? QuietHoursStart,
    TimeOnly? QuietHoursEnd,
    string? QuietHoursTimeZoneId,
    int DailySmsCap,
    int DailyWhatsAppCap);
