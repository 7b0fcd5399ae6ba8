namespace Alnotra.Messaging.Entities;

/// <summary>
/// A request for paid-message credit, and the platform-staff decision on it. A queued
/// request is deliberately not yet a ledger entry — nothing touches the wallet or invoices
/// until it is decided, and a declined or superseded request leaves no trace on the money
/// side.
/// </summary>
public class CommunicationCreditRequest
{
    public int CommunicationCreditRequestId { get; set; }
    public Guid TenantId { get; set; }
    public decimal RequestedAmount { get; set; }
    public string? RequestNote { get; set; }

    /// <summary>
    /// <c>Grant</c> is an ordinary top-up to the communication wallet.
    /// </summary>
    public string Kind { get; set; } = "Grant";

    /// <summary>
    /// <c>Pending</c> → <c>Granted</c> | <c>Declined</c> → <c>Invoiced</c>, or
    /// <c>Pending</c> → <c>Superseded</c>.
    /// </summary>
    public string Status { get; set; } = "Pending";
    /// <summary>
    /// Kept separate from RequestedAmount so the two can differ, for example 5,000 requested and
    /// 3,000 approved. It stays null until a decision is made.
    /// </summary>
    public decimal? ApprovedAmount { get; set; }
    public string? DecisionNote { get; set; }
    public Guid? DecidedByUserId { get; set; }
    public DateTime? DecidedAtUtc { get; set; }
    public Guid? RequestedByUserId { get; set; }
    public DateTime RequestedAtUtc { get; set; }

    /// <summary>
    /// Populated once this request's own invoice has been raised.
    /// </summary>
    public long? PlatformInvoiceId { get; set; }

    /// <summary>When the wallet was credited.</summary>
    public DateTime? FulfilledAtUtc { get; set; }

    /// <summary>The <c>CreditGranted</c> ledger row that actually moved this wallet; null
    /// while no such row exists.</summary>
    public long? FulfilledLedgerEntryId { get; set; }
}
