namespace Alnotra.Core.Data.Entities;

/// <summary>
/// A requested export of a workspace's data.
/// The app passes it through from the server and reads none of its columns.
/// </summary>
public class TenantExport
{
}
