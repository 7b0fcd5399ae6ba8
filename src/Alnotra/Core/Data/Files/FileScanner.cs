namespace Alnotra.Core.Data.Files;

/// <param name="Verdict"><see cref="FileScanVerdict.Infected"/> when malware was found.</param>
/// <param name="Threat">The scanner's name for what it found — for the log only. Never shown to the caller.</param>
/// <param name="Detail">Why a verdict is <see cref="FileScanVerdict.Unavailable"/>, for the log.</param>
public sealed record FileScanResult(
    FileScanVerdict Verdict,
    string? Threat = null,
    string? Detail = null);

/// <param name="FileName">The name as received, for the scanner's logs. Never a path.</param>
/// <param name="Content">The bytes to be scanned.</param>
/// <param name="TempPath">
/// A file already written to somewhere the scanner can read, or <see langword="null"/>.
///
/// MpCmdRun only scans paths, never stdin or a pipe — so
/// <see cref="FileService.SaveAsync"/> always supplies this for the Windows scanner.
/// </param>
public sealed record FileScanRequest(
    string FileName,
    ReadOnlyMemory<byte> Content,
    string? TempPath);
