namespace Alnotra.Core.Data.Lifecycle;

/// <summary>
/// What a purge does to a table's rows: remove them, overwrite their personal fields, or keep
/// them as they are.
/// </summary>
public enum DataDisposition : byte
{
    Delete = 1,
    Anonymise = 2,
    Retain = 3,
}
