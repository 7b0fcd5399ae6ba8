namespace Alnotra.Core.Data.Plans;

/// <summary>
/// The settings of one product workspace.
/// </summary>
public sealed class ProductSettingsService
{
    /// <summary>
    /// The name of the event raised when a settings change is accepted.
    /// </summary>
    public const string ChangedEvent = "settings.changed";
}
