namespace Alnotra.Payments.Contracts;

/// <summary>
/// A recorded payment matched to a settlement line whose settled gross differs from
/// the recorded amount.
/// </summary>
public sealed record SettlementDifference(Guid PaymentId,
    string? MerchantReference,
    string SettlementReference,
    string ProviderPaymentReference,
    decimal RecordedAmount,
    decimal SettledGross,
    decimal Difference);

/// <summary>
/// A band of recorded charges still awaiting settlement, grouped by age in days.
/// </summary>
public sealed record SettlementAgeBucket(int FromDays,
    int? ToDays,
    int Count,
    decimal Amount);

/// <summary>
/// Reconciliation between the payments recorded against a gateway account and what that
/// gateway's processor actually settled for the same window.
/// </summary>
public sealed record SettlementReconciliation
{
    public Guid GatewayAccountId { get; init; }
    public DateTime FromUtc { get; init; }
    public DateTime ToUtc { get; init; }
    public int RecordedCount { get; init; }
    public decimal RecordedCharges { get; init; }
    public decimal RecordedRefunds { get; init; }
    public decimal RecordedNet { get; init; }
    public int SettlementCount { get; init; }
    public decimal SettledGross { get; init; }
    public decimal SettledFee { get; init; }
    public decimal SettledTaxOnFee { get; init; }
    public decimal SettledNet { get; init; }
    /// <summary>
    /// Defaults to an empty list rather than null, so a result built without differences can be
    /// enumerated directly.
    /// </summary>
    public IReadOnlyList<SettlementDifference> Differences { get; init; } = Array.Empty<SettlementDifference>();
    public decimal DifferenceMagnitude { get; init; }
    public int UnmatchedLineCount { get; init; }
    public decimal UnmatchedLineAmount { get; init; }
    /// <summary>
    /// Also defaults to an empty list when no age bands are set.
    /// </summary>
    public IReadOnlyList<SettlementAgeBucket> AwaitingSettlement { get; init; } = Array.Empty<SettlementAgeBucket>();
    public int AwaitingCount { get; init; }
    public decimal AwaitingAmount { get; init; }
    public bool IsSharedAccount { get; init; }
    /// <summary>
    /// Nullable, so an unset commission stays distinct from a zero percent.
    /// </summary>
    public decimal? CommissionPercent { get; init; }
    /// <summary>
    /// Defaults to an empty list, matching the other collections on this record.
    /// </summary>
    public IReadOnlyList<WorkspaceCollection> WorkspaceCollections { get; init; } = Array.Empty<WorkspaceCollection>();
    public decimal CommissionAmount { get; init; }
}
