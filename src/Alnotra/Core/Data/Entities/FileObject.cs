namespace Alnotra.Core.Data.Entities;

/// <summary>
/// A stored file's record.
/// The app passes it through from the server and reads none of its columns.
/// </summary>
public class FileObject
{
}
