namespace Alnotra.Core.Data.Lifecycle;


/// <summary>Bound from the <c>Lifecycle</c> section by the production composition root.</summary>
public sealed class LifecycleOptions
{
    /// <summary>
    /// Key of the configuration section these settings bind from. If it doesn't match
    /// configuration, the property defaults below stay in effect.
    /// </summary>
    public const string Section = "Lifecycle";


    /// <summary>The console — the export download, staff seats, the customer-facing pages.</summary>
    public string ConsoleUrl { get; set; } = "https://console.services.example";

    /// <summary>The admin portal — the operator-facing URL in the notices.</summary>
    public string AdminUrl { get; set; } = "https://admin.services.example";

    /// <summary>Above this compressed size a package is emailed without the zip — the link is the download.</summary>
    public long MaxProductExportBytes { get; set; }
}
