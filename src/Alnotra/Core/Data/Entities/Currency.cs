namespace Alnotra.Core.Data.Entities;

/// <summary>
/// A currency the platform bills in.
/// The app passes it through from the server and reads none of its columns.
/// </summary>
public class Currency
{
}
