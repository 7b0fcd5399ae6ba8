namespace Alnotra.Messaging.Entities;

/// <summary>
/// The tenant's paid-message balance — one per tenant, in the tenant's own currency.
/// <c>Balance</c> and <c>Reserved</c> are a cached projection;
/// <see cref="CommunicationLedgerEntry"/> is the record they are a sum of.
/// </summary>
public class CommunicationWallet
{
    /// <summary>What is left to spend once held funds are set aside.</summary>
    public decimal Spendable => Balance - Reserved;

    public int CommunicationWalletId { get; set; }
    public Guid TenantId { get; set; }
    /// <summary>
    /// Balance, Reserved and the derived Spendable are all in this currency. Balance 500.00 with
    /// Reserved 120.00 leaves Spendable 380.00.
    /// </summary>
    public string CurrencyCode { get; set; } = "INR";

    /// <summary>Stored exactly as credited and debited.</summary>
    public decimal Balance { get; set; }

    /// <summary>
    /// Funds held against in-flight sends rather than committed — so a burst of enqueued
    /// sends cannot all pass the same balance check and overdraw together.
    /// </summary>
    public decimal Reserved { get; set; }

    public decimal LowBalanceThreshold { get; set; }
    public DateTime? LowBalanceAlertedAt { get; set; }

    /// <summary>
    /// Per-tenant sending state; a suspension here affects one tenant and nothing else.
    /// </summary>
    public string Status { get; set; } = "Active";
    public byte[] RowVersion { get; set; } = null!;
    public DateTime CreatedAt { get; set; }
    public DateTime? UpdatedAt { get; set; }
}
