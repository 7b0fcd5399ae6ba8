namespace Alnotra.Ops.Contracts.Data.Attributes;

/// <summary>
/// Names the database and the default schema a data context stands for. The context types carry
/// no members, so these two arguments are all that tells one from another.
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
public sealed class AlnotraDbAttribute(string database, string schema) : Attribute
{
    /// <summary>The database name, e.g. "alnotra_core".</summary>
    public string Database { get; } = database;

    /// <summary>The schema tables fall in when they name none of their own.</summary>
    public string Schema { get; } = schema;
}
