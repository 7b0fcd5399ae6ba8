namespace Alnotra.Core.Data.Files;

/// <summary>
/// Absent keys keep the defaults below: no scanner, refusal on an Unavailable verdict, a 30-second
/// ceiling, and clamd on loopback port 3310. A timeout is an Unavailable verdict, so FailOpen
/// decides that case too.
/// </summary>
public sealed class FileScanOptions
{
    /// <summary>
    /// The colon is the .NET configuration path separator, so this reads the Scanner subsection
    /// beneath the Files section that FileStoreOptions binds.
    /// </summary>
    public const string SectionName = "Files:Scanner";

    /// <summary>
    /// <c>Defender</c> on Windows, <c>ClamAV</c> where there is a clamd
    /// daemon (Linux), <c>None</c> in development. Default <c>None</c>.
    ///
    /// Validated at startup — an unrecognised or unsupported value stops the
    /// API coming up. Never silently falls back to <c>None</c>: an operator who
    /// asked for
    /// protection and typed it wrong must not believe they have it.
    /// </summary>
    public string Provider { get; set; } = "None";

    /// <summary>
    /// What to do when the scanner cannot give a verdict at all.
    ///
    /// <c>false</c> (default) — refuse the upload. Safest: an uploaded file is
    /// worth less than its integrity, and the operator sees it as an upload
    /// failure rather than a silent gap in their malware policy.
    ///
    /// <c>true</c> — store it anyway. Only ever sensible where an upload is
    /// valuable enough that "no scanner" must not mean "no uploads".
    /// </summary>
    public bool FailOpen { get; set; }

    /// <summary>
    /// Hard ceiling on a scan. MpCmdRun on a cold machine can take several
    /// seconds; this keeps a wedged scanner from hanging every upload. On
    /// timeout the verdict is <see cref="FileScanVerdict.Unavailable"/>, which
    /// <see cref="FailOpen"/> then decides.
    /// </summary>
    public int TimeoutSeconds { get; set; } = 30;

    /// <summary>clamd host. Only read when <see cref="Provider"/> is <c>ClamAV</c>.</summary>
    public string ClamAvHost { get; set; } = "127.0.0.1";

    /// <summary>clamd port. 3310 is clamd's own default.</summary>
    public int ClamAvPort { get; set; } = 3310;

    /// <summary>
    /// Largest single read handed to clamd in an <c>INSTREAM</c> frame.
    /// clamd caps a frame at 25 MiB (its <c>StreamMaxLength</c>). Only read
    /// when <see cref="Provider"/> is <c>ClamAV</c>.
    /// </summary>
    public int ClamAvChunkBytes { get; set; }

    /// <summary>Path to <c>MpCmdRun.exe</c>. Default is the machine-wide location Defender installs under.</summary>
    public string DefenderPath { get; set; } =
        @"C:\Program Files\Windows Defender\MpCmdRun.exe";
}
