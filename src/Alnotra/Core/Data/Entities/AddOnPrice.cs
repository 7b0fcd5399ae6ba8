namespace Alnotra.Core.Data.Entities;

/// <summary>
/// One price of an add-on, as the commercial view lists them.
/// The app passes it through from the server and reads none of its columns.
/// </summary>
public class AddOnPrice
{
}
