/*
 * Defines a top-up code constant and a record of an issued credit invoice's net amount, tax and
 * status.
 */
namespace Alnotra.Core.Data.Billing;

public sealed class MessageCreditInvoices
{
    public const string TopUpSac = "998599";
}

public sealed record CreditInvoiceIssued(
    long EngineId,
    Guid InvoiceId,
    string InvoiceNumber,
    decimal Net,
    decimal Tax,
    string Status);
