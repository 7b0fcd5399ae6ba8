namespace Alnotra.Messaging.Contracts;

/// <summary>
/// The tenant's view of its own prepaid communication account.
/// </summary>
/// <param name="HasAccount">True when a prepaid account has been provisioned.</param>
/// <param name="Balance">Current prepaid balance in major currency units.</param>
/// <param name="Reserved">Funds held for queued/in-flight jobs.</param>
/// <param name="Spendable">Balance minus reserved funds.</param>
/// <param name="CurrencyCode">ISO currency code for amounts.</param>
/// <param name="Status">Account status such as Active, Warning, Unpaid.</param>
/// <param name="LowBalanceThreshold">Spendable level at or below which the account is flagged low-balance.</param>
/// <param name="IsLow">True when `Spendable` is at or below the threshold.</param>
/// <param name="OpenRequest">Open credit request, if any.</param>
/// <param name="Statement">Most recent ledger lines.</param>
public sealed record CommunicationCreditDto(
    bool HasAccount,
    decimal Balance,
    decimal Reserved,
    decimal Spendable,
    string CurrencyCode,
    string Status,
    decimal LowBalanceThreshold,
    bool IsLow,
    TenantCreditRequestDto? OpenRequest,
    IReadOnlyList<TenantLedgerLineDto> Statement);

/// <summary>
/// Ledger row projected for tenant-facing statements.
/// </summary>
/// <param name="CreatedAtUtc">UTC timestamp of the ledger movement.</param>
/// <param name="MovementType">Kind of movement, such as Credit, Debit, Refund, Reversal or Adjustment.</param>
/// <param name="Amount">Signed amount applied to balance.</param>
/// <param name="BalanceAfter">Balance after this movement.</param>
/// <param name="Channel">EMAIL or WHATSAPP when the row is channel-specific.</param>
/// <param name="CategoryCode">Pricing category involved, if any.</param>
/// <param name="BillableUnits">Billable units charged by this movement.</param>
/// <param name="Reason">Operator note or system reason.</param>
public sealed record TenantLedgerLineDto(
    DateTime CreatedAtUtc,
    string MovementType,
    decimal Amount,
    decimal BalanceAfter,
    string? Channel,
    string? CategoryCode,
    int BillableUnits,
    string? Reason);
