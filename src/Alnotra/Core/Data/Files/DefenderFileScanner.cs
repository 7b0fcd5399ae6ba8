namespace Alnotra.Core.Data.Files;

/// <summary>
/// Scans via Microsoft Defender, for a host on which it is already the duly
/// authorised antivirus.
/// </summary>
public sealed class DefenderFileScanner
{
    /// <summary>
    /// Fixed display name, not read from configuration.
    /// </summary>
    public string Name => "Microsoft Defender";
}
