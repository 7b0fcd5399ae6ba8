namespace Alnotra.Messaging.Abstractions;

/// <summary>An invoice raised for a (pack) message-credit order, as the portal displays it.</summary>
public sealed record MessageCreditInvoice(
    long PlatformInvoiceId, string InvoiceNumber, decimal Amount, decimal TotalTax,
    string CurrencyCode, string Status, string? PaymentLinkUrl);
