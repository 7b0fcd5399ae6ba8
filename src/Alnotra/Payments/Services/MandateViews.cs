/*
 * Records that describe a mandate registration and the form fields used to set one up with a
 * provider.
 */
namespace Alnotra.Payments.Services;

/// <summary>
/// Positional record, so equality compares every field by value.
/// </summary>
public sealed record MandateRegistrationView(
    Guid Id,
    Guid TenantId,
    Guid GatewayAccountId,
    string Provider,
    string Reference,
    string Method,
    decimal MaxAmount,
    DateOnly? ValidUntil,
    string Status,
    string? RedirectUrl,
    bool HasForm,
    Guid? PaymentMethodId,
    string? FailureReason,
    DateTime ExpiresAtUtc,
    DateTime CreatedAtUtc,
    DateTime? CompletedAtUtc,
    DateTime? LastCheckedAtUtc);

/// <summary>
/// Record equality compares Fields by dictionary reference, not by its entries.
/// </summary>
public sealed record MandateSetupForm(
    string Action,
    IReadOnlyDictionary<string, string> Fields,
    string Provider);
