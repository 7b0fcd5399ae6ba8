namespace Alnotra.Core.Data.Entities;

/// <summary>
/// One entry of a site's header menu.
/// The app passes it through from the server and reads none of its columns.
/// </summary>
public class SiteMenuItem
{
}
