using Microsoft.AspNetCore.Components;

namespace Alnotra.Ui.Components;

/// <summary>
/// A UTC instant rendered as a &lt;time&gt; element carrying the ISO round-trip value; a muted dash when there is none.
/// </summary>
public partial class When
{
    /// <summary>
    /// Null renders a muted dash instead of a time element.
    /// </summary>
    [Parameter] public DateTime? Utc { get; set; }

    /// <summary>Render only the date part.</summary>
    [Parameter] public bool DateOnly { get; set; }
}
