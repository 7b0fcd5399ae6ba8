namespace Alnotra.Core.Data.Entities;

/// <summary>
/// A page of a public site.
/// The app passes it through from the server and reads none of its columns.
/// </summary>
public class SitePage
{
}
