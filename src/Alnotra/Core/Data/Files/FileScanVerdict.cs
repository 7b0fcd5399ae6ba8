namespace Alnotra.Core.Data.Files;

/// <summary>
/// What a malware scan of one upload concluded: malware found, or no answer from the scanner
/// (not installed, failed or timed out), which the fail-open setting then decides.
/// </summary>
public enum FileScanVerdict : byte
{
    Infected = 1,
    Unavailable = 2,
}
