namespace Alnotra.Messaging.Contracts;

/// <summary>One provider-vs-ledger reconciliation row (per provider account,
/// channel and day).</summary>
public sealed record UsageReconciliationDto(
    long UsageReconciliationId, int ProviderAccountId, string ProviderCode,
    DateTime UsageDateUtc, string Channel, string CategoryCode,
    int ProviderUnits, decimal? ProviderAmount,
    int LedgerUnits, decimal LedgerAmount,
    bool HasDiscrepancy, string? AcknowledgedNote, DateTime? AcknowledgedAtUtc);

/// <summary>Operator acknowledges a reconciliation discrepancy.</summary>
public sealed record AcknowledgeUsageRequest(
    string Note);
