using Alnotra.Core.Common.Results;

namespace Alnotra.Core.Data.Billing;

/// <summary>
/// Document type codes of an e-invoice.
/// </summary>
public static class EInvoiceIrn
{
    /// <summary>
    /// Fixed uppercase three-letter codes; keep the exact spelling and case.
    /// </summary>
    public const string Invoice = "INV";
    public const string CreditNote = "CRN";
    public const string DebitNote = "DBN";
}
