namespace Alnotra.Core.Data.Entities;

/// <summary>The billing invoice whose atomic debit covered a renewal-credit block.</summary>
public class MessageCreditInvoice
{
    public long Id { get; set; }
    /// <summary>
    /// Both ids are required: each row ties one invoice to one tenant's credit block.
    /// </summary>
    public Guid InvoiceId { get; set; }
    public Guid TenantId { get; set; }
    public decimal NetAmount { get; set; }
    public DateTime CreatedAtUtc { get; set; }
}
