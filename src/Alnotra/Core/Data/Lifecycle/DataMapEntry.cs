namespace Alnotra.Core.Data.Lifecycle;

/// <summary>
/// One governed table's disposition.
/// </summary>
public sealed class DataMapEntry
{
    /// <summary>
    /// Neither Order nor Reason has an initializer: zero and null until set.
    /// </summary>
    public int Order { get; set; }
    public DataDisposition Disposition { get; set; }

    public string Reason { get; set; }
}
