using System;

namespace Alnotra.Payments.Contracts;

// Response shape for a vaulted payment instrument. Raw PAN or CVV is never part
// of it; only a masked display string is exposed.
public sealed record PaymentMethodView(
    Guid Id,
    Guid TenantId,
    string Provider,
    string MethodType,
    string MaskedDisplay,
    DateOnly? ExpiresOn,
    bool IsDefault,
    bool IsActive,
    string MandateStatus,
    decimal? MandateMaxAmount,
    DateOnly? MandateValidUntil,
    bool IsChargeableMandate,
    DateTime CreatedAtUtc);
