using System;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Billing;

/// <summary>
/// Result of resolving a public pay-link token to the invoice it charges — the hosted page's read and the hand-off
/// from it. Pure data plus one classification; the caller renders a state or sends the customer to the gateway.
/// </summary>
public sealed record PaymentLinkLookup(
    PaymentLinkState State,
    PaymentLink? Link,
    Invoice? Invoice,
    string? OrganisationName);

/// <summary>
/// Token and URL rules for pay-links. The token never comes back from the database — only its hash does:
/// a lookup compares hashes, and a SHA-256 of a high-entropy random value needs no salt.
/// </summary>
public sealed class PaymentLinkService
{
    /// <summary>
    /// Used when the configured base URL is null or blank. Trailing slashes are stripped either
    /// way, so base "x/" and token "abc" give "x/pay/abc".
    /// </summary>
    public const string DefaultBaseUrl = "https://console.payments.example";

    /// <summary>The URL a customer opens — base URL plus the route the hosted page owns.</summary>
    public static string UrlFor(string? baseUrl, string token)
        => (string.IsNullOrWhiteSpace(baseUrl) ? DefaultBaseUrl : baseUrl).TrimEnd('/') + "/pay/" + token;

    /// <summary>
    /// Trims the token first, so a pasted token with stray spaces still matches. Output is 64
    /// lowercase hex characters; stored hashes must come from this same method, because case and
    /// trimming both change the comparison.
    /// </summary>
    public static string Hash(string token)
        => Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(token.Trim()))).ToLowerInvariant();

    /// <summary>An Issued/PartiallyPaid/Overdue invoice with something left unpaid.</summary>
    public static bool IsPayable(Invoice inv)
        => inv.AmountDue > 0 && inv.Status is Alnotra.Core.Common.Enums.InvoiceStatus.Issued
            or Alnotra.Core.Common.Enums.InvoiceStatus.PartiallyPaid or Alnotra.Core.Common.Enums.InvoiceStatus.Overdue;
}
