namespace Alnotra.Payments.Contracts;

/// <summary>
/// Read model for one transfer leg created by a settled payment — currently the provider-side leg (provider KYC tenant →
/// recipient KYC tenant via the rail).
/// </summary>
public sealed record TransferView(
        Guid TransferId,
        Guid RecipientTenantId,
        decimal Amount,
        decimal ReversedAmount,
        string Status,
        string? ProviderTransferId,
        string? Label,
        string? FailureReason,
        int Attempts,
        DateTime CreatedAtUtc,
        DateTime? SentAtUtc,
        bool BearsProviderFee = false,
        // Decimal (not nullable default) so BearsProviderFee on existing callers stays positional; new callers can pass the value explicitly.
        decimal FeeDeducted = 0m,
        // Nullable rather than a default so positional callers and `with` expressions don't carry a sentinel; null means no sent amount was recorded.
        decimal? SentAmount = null);
