/*
 * Declares immutable data records with no logic: which communication channels a caller may use,
 * recharge pack options, a recharge's invoice amounts and fulfilment flag, the amount for starting
 * a recharge, and block-exempt event entries.
 */
namespace Alnotra.Messaging.Contracts;

public sealed record MyCommunicationEntitlementDto(
    bool IsEnabled,
    bool SmsAllowed,
    bool WhatsAppAllowed,
    bool EmailAllowed,
    bool PushAllowed,
    bool InAppAllowed,
    string? RestrictionReason);

public sealed record CommunicationRechargeOptionsDto(
    IReadOnlyList<decimal> Packs,
    decimal MinimumAmount,
    string CurrencyCode);

/// <summary>
/// The amounts use decimal, so net, tax and total payable avoid binary floating-point rounding.
/// </summary>
public sealed record CommunicationRechargeDto(
    int CommunicationCreditRequestId,
    long PlatformInvoiceId,
    string? InvoiceNumber,
    decimal NetAmount,
    decimal TaxAmount,
    decimal TotalPayable,
    string CurrencyCode,
    string? InvoiceStatus,
    bool Fulfilled);

public sealed record StartRechargeRequest(decimal Amount);

public sealed record BlockExemptEventDto(
    int BlockExemptEventId,
    Guid? TenantId,
    string? TenantName,
    string EventCode,
    string Reason,
    bool IsActive,
    bool IsLoadBearing,
    DateTime CreatedAtUtc);
