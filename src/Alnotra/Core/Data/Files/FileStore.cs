using System.Security.Cryptography;
using Alnotra.Core.Common.Results;
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Files;

/// <summary>
/// MaxBytes is a long, so a limit above int.MaxValue (about 2 GiB) can be set. It is 0 unless
/// configured.
/// </summary>
public sealed class FileStoreOptions
{
    /// <summary>
    /// This is the parent of Files:Scanner, so both option classes sit under one Files block in
    /// configuration.
    /// </summary>
    public const string SectionName = "Files";
    /// <summary>Absolute path of the upload root. Empty until configured — capability code checks.</summary>
    public string Root { get; set; } = "";
    public long MaxBytes { get; set; }
}

/// <summary>Stored file plus its decoded JSON body — what the capability endpoints serve.</summary>
public sealed record StoredFile(FileObject File, System.Text.Json.JsonElement Content);

/// <summary>
/// Product files — the single authority every capability case that holds a file
/// goes through (receipts, and whatever follows).
/// </summary>
public sealed class FileService(IOpsGateway gw)
{
    /// <summary>
    /// Calls go out through this gateway by name with their arguments, rather than doing the work
    /// in-process.
    /// </summary>
    private readonly IOpsGateway _gw = gw;

    // SaveAsync runs Ops-side, through the gateway.
    public Task<Result<FileObject>> SaveAsync(
        Stream content, string fileName, string contentType, string ownerType,
        Guid? organisationId, Guid? tenantId, Guid? uploadedBy,
        CancellationToken ct = default, bool allowVideo = false)
        => _gw.CallAsync<Result<FileObject>>(
            "FileService.SaveAsync", true,
            new object[] { content, fileName, contentType, ownerType, organisationId, tenantId, allowVideo }, ct);

    /// <summary>Content type for the message header-video attachment.</summary>
    public const string Mp4 = "video/mp4";

    /// <summary>Owner marker for the send-form video header — an unparented draft.</summary>
    public const string MessageHeaderMedia = "message.header_media";

    // Malware scan status: 0 = not scanned, 1 = clean, 2 = infected.
    // A config error is NOT 2 — it is the scanner being unavailable, which is what
    // FileScanOptions.FailOpen is for.
    public const byte NotScanned = 0, Clean = 1, Infected = 2;
}
