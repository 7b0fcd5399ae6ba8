/*
 * Holds the view record for one pay-link row and the service's constants for base URL, default and
 * maximum validity days, and maximum amount.
 */
namespace Alnotra.Core.Data.Billing;

/// <summary>One pay-link row read back for the list / detail view.</summary>
public sealed record ProductPayLinkView(
    Guid Id, Guid TenantId, string Reference, string Purpose, decimal Amount,
    string Currency, string? Description, string Status, DateTime ExpiresAtUtc,
    DateTime? PaidAtUtc, Guid? PaidPaymentId, Guid? LastPaymentId,
    int Attempts, int OpenCount, DateTime CreatedAtUtc)
{
    /// <summary>
    /// Url is not a positional parameter, so it is supplied through an object initializer after
    /// construction.
    /// </summary>
    public string Url { get; init; }
}

public sealed class ProductPayLinkService
{
    public const string DefaultBaseUrl = "https://console.paylinks-host.example";
    public const int DefaultValidDays = 7;
    public const int MaxValidDays = 30;
    public const decimal MaxAmount = 1_000_000m;
}
