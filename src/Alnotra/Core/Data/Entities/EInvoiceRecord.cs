namespace Alnotra.Core.Data.Entities;

/// <summary>
/// An invoice's registration with the tax portal.
/// The app passes it through from the server and reads none of its columns.
/// </summary>
public class EInvoiceRecord
{
}
