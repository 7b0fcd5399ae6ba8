namespace Alnotra.Core.Data.Entities;

/// <summary>
/// An accounting practice and its setup.
/// The app passes it through from the server and reads none of its columns.
/// </summary>
public class Practice
{
}
