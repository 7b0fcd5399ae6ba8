using System.Globalization;
using System.IO.Compression;
using Alnotra.Core.Common.Results;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Reference;

/// <summary>What a PO Info load did.</summary>
public sealed record PinImportResult(
    int Rows, int Inserted, int Updated, int Skipped, int Errors,
    int PinCodesAdded, int PinCodesUpdated, int CitiesAdded,
    IReadOnlyList<string> ErrorSamples, TimeSpan Elapsed)
{
    /// <summary>
    /// The invariant culture groups digits in threes, e.g. "1,234,567".
    /// </summary>
    public string Summary => string.Create(CultureInfo.InvariantCulture,
        $"{Rows:N0} rows: {Inserted:N0} offices added, {Updated:N0} updated, {Skipped:N0} unchanged, " +
        $"{Errors:N0} with errors; {PinCodesAdded:N0} PIN codes added, {PinCodesUpdated:N0} updated; {CitiesAdded:N0} cities added.");
}

/// <summary>How many rows the reference tables hold.</summary>
public sealed record ReferenceCounts(int States, int Cities, int PinCodes, int PostOffices);

/// <summary>Loads the India Post CSV of PIN codes, cities and post offices.</summary>
public sealed class PinCodeImporter(IOpsGateway gw)
{
    /// <summary>Showing the whole file's worth of problems is worse than 20 examples of them.</summary>
    public const int MaxErrorSamples = 20;

    /// <summary>Reads the file and merges it. <paramref name="open"/> is lazy on purpose: the stream is opened only when the merge needs it.</summary>
    public Task<Result<PinImportResult>> ImportAsync(Func<Stream> open, CancellationToken ct = default) =>
        gw.CallAsync<Result<PinImportResult>>("PinCodeImporter.ImportAsync", true, new object[] { open }, ct);

    /// <summary>Reads the upload and unzips it if it's a .zip. User input, so a bad file is <see cref="ErrorType.Validation"/>, not a 500.</summary>
    public static Result<byte[]> ReadUpload(Stream upload, string? fileName, long maxBytes)
    {
        using var ms = new MemoryStream();
        var buf = new byte[81920];
        int n;
        // The size is checked after each write, so reading stops at most one buffer past maxBytes.
        // The message uses whole MB, e.g. 5,000,000 bytes shows "4 MB".
        while ((n = upload.Read(buf, 0, buf.Length)) > 0) { ms.Write(buf, 0, n); if (ms.Length > maxBytes) return Error.Validation("pin.too_big", $"The file is larger than {maxBytes / (1024 * 1024)} MB. Zip it and upload the .zip."); }
        var data = ms.ToArray();
        if (data.Length == 0) return Error.Validation("pin.empty", "The file is empty.");

        // PK\x03\x04 is a zip; anything else is the CSV itself
        var isZip = data.Length > 4 && data[0] == 'P' && data[1] == 'K' && data[2] == 3 && data[3] == 4;
        if (!isZip)
        {
            // The name is checked only here. A real zip under any name is still unpacked.
            if (fileName is not null && fileName.EndsWith(".zip", StringComparison.OrdinalIgnoreCase))
                return Error.Validation("pin.zip", "That is not a valid .zip file.");
            return data;
        }

        // Only InvalidDataException becomes a validation error; any other exception propagates.
        try
        {
            using var zip = new ZipArchive(new MemoryStream(data));
            // Only the first .csv in archive order is read. It matches on FullName, so a CSV
            // inside a folder also counts.
            var entry = zip.Entries.FirstOrDefault(e => e.FullName.EndsWith(".csv", StringComparison.OrdinalIgnoreCase));
            if (entry is null) return Error.Validation("pin.zip", "The .zip has no .csv file in it.");
            // Checks the size the entry reports when unpacked, capped at eight times maxBytes,
            // e.g. 10 MB allows 80 MB.
            if (entry.Length > maxBytes * 8) return Error.Validation("pin.too_big", "The CSV inside the .zip is too large.");
            using var s = entry.Open(); using var o = new MemoryStream(); s.CopyTo(o);
            return o.ToArray();
        }
        catch (InvalidDataException) { return Error.Validation("pin.zip", "That is not a valid .zip file."); }
    }

    /// <summary>"The Andaman & Nicobar Islands" → "andamanandnicobarislands". Two spellings of a state agree on this key: lower case, "&" as "and", no leading "the", letters alone.</summary>
    public static string StateKey(string name)
    {
        var t = name.Trim().ToLowerInvariant().Replace("&", " and ", StringComparison.Ordinal);
        if (t.StartsWith("the ", StringComparison.Ordinal)) t = t[4..];
        return new string(t.Where(char.IsAsciiLetter).ToArray());
    }

    /// <summary>Title-cases an all-upper name; a name that already has lower-case letters is kept as it is.</summary>
    public static string? Title(string? s)
    {
        if (s is null) return null;
        if (s.Any(char.IsLower)) return s;
        // Lowering first matters because ToTitleCase leaves all-upper words unchanged. "NEW DELHI"
        // becomes "New Delhi".
        return CultureInfo.InvariantCulture.TextInfo.ToTitleCase(s.ToLowerInvariant());
    }
}
