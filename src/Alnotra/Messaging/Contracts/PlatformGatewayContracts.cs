namespace Alnotra.Messaging.Contracts;

/// <summary>Masked read back of the platform's WhatsApp/SMS gateway account — the API key is never returned in the clear.</summary>
public sealed record PlatformGatewayAccountDto(
    bool    Configured,
    bool    IsActive,
    string? DisplayName,
    string? BaseUrl,
    bool    HasApiKey,
    string? WabaNumber,
    string? SmsSenderId,
    string? SmsEntityId,
    bool    IsSuspended,
    string? SuspendedReason,
    int     RegisteredTemplateCount,
    DateTime? UpdatedAtUtc);

/// <summary>Create/update the platform's WhatsApp/SMS gateway configuration.</summary>
public sealed record SavePlatformGatewayAccountRequest(
    bool    IsActive,
    string  DisplayName,
    string  BaseUrl,
    string? ApiKey,
    string? WabaNumber,
    string? SmsSenderId,
    string? SmsEntityId);

/// <summary>Masked read back of the platform's SMTP credentials — the password is never returned in the clear. LastVerified*/UpdatedAtUtc may be null if never saved/verified.</summary>
public sealed record SmtpAccountDto(
    bool    Configured,
    bool    IsEnabled,
    string? Host,
    int     Port,
    bool    UseSsl,
    string? Username,
    bool    HasPassword,
    string? FromAddress,
    string? FromDisplayName,
    DateTime? LastVerifiedAtUtc,
    string? LastVerifyError,
    DateTime? UpdatedAtUtc);
