namespace Alnotra.Admin.Services;

/// <summary>
/// One capability a route needs from the feature registry, named here by its
/// stable code.
/// </summary>
public sealed class CapabilityRequirement
{
    /// <summary>
    /// Required at creation; a stable code, never a display name.
    /// </summary>
    public required string Code { get; set; }
}
