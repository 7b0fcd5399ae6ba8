namespace Alnotra.Core.Data.Entities;

/// <summary>
/// A single-use link to settle one invoice. The token itself is never stored;
/// validity is decided by looking up its hash.
/// </summary>
public class PaymentLink
{
    public Guid Id { get; set; }
    public string TokenHash { get; set; } = null!;
    public Guid InvoiceId { get; set; }
    public Guid OrganisationId { get; set; }
    public string Source { get; set; } = null!;
    public DateTime ExpiresAtUtc { get; set; }
    /// <summary>
    /// Used and revoked are separate timestamps, so a paid link stays distinguishable from a
    /// withdrawn one.
    /// </summary>
    public DateTime? UsedAtUtc { get; set; }
    public DateTime? RevokedAtUtc { get; set; }
    /// <summary>
    /// Opening a link is counted apart from paying through it.
    /// </summary>
    public int OpenCount { get; set; }
    public DateTime? LastOpenedAtUtc { get; set; }
    public Guid? LastEnginePaymentId { get; set; }
    public DateTime CreatedAtUtc { get; set; }
    public Guid? CreatedBy { get; set; }
}
