using Alnotra.Core.Data.Billing;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Console.Services;

/// <summary>What the public product-payment page shows — product and merchant only, never a PAN,
/// a token or the raw gateway decision.</summary>
public sealed record ProductPayView(
    ProductPayLinkState State,
    string Merchant,
    string ProductName,
    string BrandColor,
    string Reference,
    string? Description,
    decimal Amount,
    DateTime? ExpiresAtUtc,
    DateTime? PaidAtUtc,
    string? CustomerName,
    string? LastFailure);

/// <summary>What the customer's browser is sent to — a hosted page's redirect, or a gateway form
/// that posts the customer there.</summary>
public sealed record ProductPayAction(
    string? RedirectUrl,
    string? FormAction,
    IReadOnlyDictionary<string, string>? FormFields,
    string? Error);
