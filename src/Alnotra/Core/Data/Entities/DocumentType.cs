namespace Alnotra.Core.Data.Entities;

/// <summary>
/// A kind of document a workspace can issue.
/// The app passes it through from the server and reads none of its columns.
/// </summary>
public class DocumentType
{
}
