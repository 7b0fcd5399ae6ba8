namespace Alnotra.Core.Data.Entities;

/// <summary>
/// The write-off of an unpaid invoice.
/// The app passes it through from the server and reads none of its columns.
/// </summary>
public class InvoiceWriteOff
{
}
