namespace Alnotra.Core.Data.Entities;

/// <summary>
/// A public site and its settings.
/// The app passes it through from the server and reads none of its columns.
/// </summary>
public class Site
{
}
