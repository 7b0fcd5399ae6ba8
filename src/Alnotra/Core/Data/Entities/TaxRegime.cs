namespace Alnotra.Core.Data.Entities;

/// <summary>
/// A country's tax regime: its tax id label, standard rate and invoice numbering.
/// The app passes it through from the server and reads none of its columns.
/// </summary>
public class TaxRegime
{
}
