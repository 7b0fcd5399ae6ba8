using Alnotra.Payments.Abstractions;

namespace Alnotra.Admin.Services;

/// <summary>
/// An edit of one gateway account. A null secret keeps the stored one; Settings comes from
/// <see cref="PaymentsAdmin.SettingsFromForm"/> and the commission pair from
/// <see cref="PaymentsAdmin.CommissionFromForm"/>, where InheritCommission means no value of its own.
/// </summary>
public sealed record GatewayAccountUpdate(
    string? DisplayName,
    string? Label,
    string? ApiKey,
    string? ApiSecret,
    string? WebhookSecret,
    GatewayAccountSettings Settings,
    decimal? CommissionPercent,
    bool InheritCommission);
