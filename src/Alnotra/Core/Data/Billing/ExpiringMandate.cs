namespace Alnotra.Core.Data.Billing;

/// <summary>A mandate nearing its expiry: which tenant it belongs to, which payment method, how
/// it is displayed, and the date it lapses on.</summary>
public sealed record ExpiringMandate(
    Guid TenantId,
    Guid PaymentMethodId,
    string MaskedDisplay,
    DateOnly ValidUntil);
