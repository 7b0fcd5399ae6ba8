using System;

namespace Alnotra.Messaging.Contracts;

public sealed record SendInAppTestRequest(Guid TenantId, string RecipientAddress, string Subject, string Body);

// ---------------------------------------------------------------------------
// App Center - push provider config (FCM v1, one project per product).
// ---------------------------------------------------------------------------

public sealed record PushAccountDto(
    bool Configured,
    bool IsEnabled,
    string? ProjectId,
    string? ClientEmail,
    bool HasServiceAccount,
    DateTime? LastVerifiedAtUtc,
    string? LastVerifyError,
    DateTime? UpdatedAtUtc,
    short? ProductId = null,
    Guid? TenantId = null);

/// <summary>
/// Saves a product's Firebase service-account key and its enabled state.
/// </summary>
public sealed record SavePushAccountRequest(
    bool IsEnabled,
    string ProjectId,
    string? ServiceAccountJson);

/// <summary>
/// Carries one FCM device registration token, so a test sends a single push to that device using
/// the product's saved provider settings.
/// </summary>
public sealed record PushTestRequest(string RegistrationToken);

/// <summary>
/// Succeeded and Sent are separate flags, so a result can report one without the other; Message
/// holds the readable outcome.
/// </summary>
public sealed record PushTestResultDto(
    bool Succeeded,
    bool Sent,
    string Message,
    DateTime AtUtc);
