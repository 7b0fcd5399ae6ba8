namespace Alnotra.Core.Data.Entities;

/// <summary>
/// The schema the core module's own tables sit in, named once so every [Table] mapping agrees.
/// </summary>
public static class CoreTables
{
    public const string Schema = "core";
}
