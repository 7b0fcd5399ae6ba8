/*
 * Immutable records that carry a settlement and its per-line details. Nothing here computes or
 * checks the totals, so whoever builds them must keep the header amounts and counts consistent
 * with the lines. A with-expression produces a changed copy.
 */
using System.Text.Json.Serialization;

namespace Alnotra.Payments.Contracts;

public sealed record SettlementLineView(
    long? Id,
    int SourceLine,
    string ProviderPaymentReference,
    string ProviderOrderReference,
    decimal GrossAmount,
    decimal FeeAmount,
    decimal TaxOnFeeAmount,
    decimal NetAmount,
    Guid? PaymentId,
    string MatchKind,
    decimal? RecordedAmount,
    string MerchantReference);

public sealed record SettlementView
{
    public long? Id { get; init; }
    public Guid GatewayAccountId { get; init; }
    public string Provider { get; init; } = "";

    public string SettlementReference { get; init; } = "";
    public DateTime SettledOn { get; init; }
    /// <summary>
    /// If an initializer leaves Currency out, it stays "INR" rather than empty.
    /// </summary>
    public string Currency { get; init; } = "INR";

    public decimal GrossAmount { get; init; }

    public decimal FeeAmount { get; init; }

    public decimal TaxOnFeeAmount { get; init; }
    public decimal NetAmount { get; init; }

    public int LineCount { get; init; }
    public int MatchedCount { get; init; }
    public int UnmatchedCount { get; init; }

    public string SourceFileName { get; init; } = "";
    public DateTime? ImportedAtUtc { get; init; }
    public string? ImportedBy { get; init; }

    public bool IsPreview { get; init; }

    /// <summary>
    /// Defaults to a shared empty array, so an unset list reads as zero items instead of null.
    /// </summary>
    public IReadOnlyList<SettlementLineView> Lines { get; init; } =
        Array.Empty<SettlementLineView>();

    public IReadOnlyList<string> Problems { get; init; } =
        Array.Empty<string>();
}
