namespace Alnotra.Core.Data.Entities;

/// <summary>
/// A reusable block a site page is composed of.
/// The app passes it through from the server and reads none of its columns.
/// </summary>
public class SiteBlock
{
}
