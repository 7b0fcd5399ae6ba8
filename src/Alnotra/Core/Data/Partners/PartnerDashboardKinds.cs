namespace Alnotra.Core.Data.Partners;

/// <summary>
/// What one line of a partner's ledger records.
/// </summary>
public enum PartnerTransactionType : byte
{
}

/// <summary>
/// Which billing document a partner's dashboard row is: an invoice or a credit note.
/// </summary>
public enum InvoiceDocumentType : byte
{
}

/// <summary>
/// How a partner's balance came out against its ledger when it was worked out.
/// </summary>
public enum PartnerReconciliationCheck : byte
{
}
