using System.Collections.Generic;

namespace Alnotra.Core.Data.Lifecycle;

/// <summary>
/// A configuration-driven rule. Either <see cref="Fixed"/> or
/// <see cref="PolicyKey"/> decides the disposition.
/// </summary>
public sealed class PurgeRule
{
    public string Table { get; set; } = null!;
    /// <summary>
    /// Defaults to Retain, so a rule whose configuration omits it keeps the table's data.
    /// </summary>
    public DataDisposition Fixed { get; set; } = DataDisposition.Retain;
    /// <summary>
    /// Has no initializer, so it stays null unless configured.
    /// </summary>
    public string PolicyKey { get; set; }

    /// <summary>Reason key per disposition.</summary>
    public IReadOnlyDictionary<DataDisposition, string> Reasons { get; set; }
}
