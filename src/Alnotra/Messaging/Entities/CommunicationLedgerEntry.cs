namespace Alnotra.Messaging.Entities;

/// <summary>
/// One movement on a tenant's wallet — the record of truth. Every other surface on the
/// billing screen is a query over these rows.
/// </summary>
public class CommunicationLedgerEntry
{
    public long CommunicationLedgerEntryId { get; set; }
    public Guid TenantId { get; set; }
    public int CommunicationWalletId { get; set; }
    public CommunicationWallet Wallet { get; set; } = null!;

    /// <summary>
    /// <c>CreditGranted</c>, <c>MessageConsumed</c>, <c>ReservePlaced</c>,
    /// <c>ReserveReleased</c>, <c>ReserveSettled</c>, <c>PressureCutover</c>,
    /// <c>Adjustment</c>.
    /// </summary>
    public string MovementType { get; set; } = null!;

    /// <summary>Signed — positive for a credit, negative for a debit.</summary>
    public decimal Amount { get; set; }
    /// <summary>
    /// The wallet balance just after this movement. BalanceAfter 500.00 followed by an Amount of
    /// -0.35 gives 499.65 on the next row.
    /// </summary>
    public decimal BalanceAfter { get; set; }
    public long? NotificationLogId { get; set; }
    public string? Channel { get; set; }
    public string? ProviderCode { get; set; }
    public string? ProviderCategoryCode { get; set; }
    /// <summary>
    /// Whole units only; the unit is priced by the rate card named in RateCardId.
    /// </summary>
    public int BillableUnits { get; set; }
    public int? RateCardId { get; set; }
    /// <summary>
    /// For <c>ReserveSettled</c>: the placed-reserve row this settlement resolves, so the
    /// same reserve is never settled twice.
    /// </summary>
    public long? SettlesLedgerEntryId { get; set; }
    public string? Reason { get; set; }

    /// <summary>The staff member behind a manual grant or adjustment; null for anything the
    /// system produced on its own.</summary>
    public Guid? PerformedByUserId { get; set; }
    public DateTime CreatedAt { get; set; }
}
