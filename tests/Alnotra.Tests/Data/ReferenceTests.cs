/*
 * These tests cover the CSV reader that feeds the PIN code import, and the upload checks that
 * accept a plain CSV or a zip holding one. They also cover the name helpers that build state keys
 * and title-case office names, and the import summary text.
 */
using System.IO.Compression;
using System.Text;
using Alnotra.Core.Data.Reference;

namespace Alnotra.Tests.Data;

public class ReferenceTests
{
    /// <summary>
    /// This reads records until Read returns null, pairing each record with RecordLine, the line on
    /// which that record starts.
    /// </summary>
    private static List<(int Line, List<string> Fields)> ReadAll(string text)
    {
        var r = new CsvReader(new StringReader(text));
        var all = new List<(int, List<string>)>();
        while (r.Read() is { } f) all.Add((r.RecordLine, f));
        return all;
    }

    [Fact]
    public void Csv_reader_handles_quotes_line_breaks_and_counts_lines()
    {
        // The input mixes CRLF and LF line ends, doubled quotes inside a quoted field, and a
        // quoted line break. It also has a blank line, a stray quote in an unquoted field, a
        // trailing comma and a final record with no newline.
        var rows = ReadAll("pin,office\r\n110001,\"Connaught Place, \"\"CP\"\"\"\n560001,\"MG Road\r\nEast\"\n\n562157,a\"b,\n400001");
        Assert.Equal(
        [
            (1, ["pin", "office"]),
            (2, ["110001", "Connaught Place, \"CP\""]),
            (3, ["560001", "MG Road\r\nEast"]),
            (5, [""]),
            (6, ["562157", "a\"b", ""]),
            (7, ["400001"]),
        ], rows.Select(x => (x.Line, x.Fields)).ToList(), new RowComparer());
        // Empty input gives no records, and a trailing newline does not add an empty one.
        Assert.Empty(ReadAll(""));
        Assert.Single(ReadAll("a,b\n"));
    }

    private sealed class RowComparer : IEqualityComparer<(int, List<string>)>
    {
        public bool Equals((int, List<string>) a, (int, List<string>) b) => a.Item1 == b.Item1 && a.Item2.SequenceEqual(b.Item2);
        /// <summary>
        /// Hashing on the line number alone stays consistent with Equals, because equal rows always
        /// share a line.
        /// </summary>
        public int GetHashCode((int, List<string>) x) => x.Item1;
    }

    private static byte[] Zip(params (string Name, string Text)[] entries)
    {
        using var ms = new MemoryStream();
        // The archive writes its central directory when disposed. It is opened with leaveOpen set
        // to true and closed in its own block, so the stream survives and ToArray returns a
        // complete zip.
        using (var z = new ZipArchive(ms, ZipArchiveMode.Create, true))
            foreach (var (name, text) in entries)
                using (var s = z.CreateEntry(name).Open()) s.Write(Encoding.UTF8.GetBytes(text));
        return ms.ToArray();
    }

    [Fact]
    public void Pin_upload_unzips_checks_size_and_normalises_names()
    {
        var csv = "pincode,officename\n110001,Parliament Street\n";
        Assert.Equal(csv, Encoding.UTF8.GetString(PinCodeImporter.ReadUpload(new MemoryStream(Encoding.UTF8.GetBytes(csv)), "pins.csv", 1 << 20).Value!));
        // The first CSV entry is found even inside a folder, and the non-CSV readme is skipped.
        var zipped = PinCodeImporter.ReadUpload(new MemoryStream(Zip(("readme.txt", "x"), ("data/pins.csv", csv))), "pins.zip", 1 << 20);
        Assert.Equal(csv, Encoding.UTF8.GetString(zipped.Value!));

        string? Code(byte[] data, string? name, long max) => PinCodeImporter.ReadUpload(new MemoryStream(data), name, max).Error?.Code;
        Assert.Equal("pin.empty", Code([], "pins.csv", 100));
        // Five million bytes exceed the 2 MiB limit.
        Assert.Equal("pin.too_big", Code(new byte[5_000_000], "pins.csv", 2 * 1024 * 1024));
        // A name ending in .zip whose content is not a valid archive, and an archive without a
        // CSV, both give pin.zip.
        Assert.Equal("pin.zip", Code(Encoding.UTF8.GetBytes(csv), "pins.zip", 1 << 20));
        Assert.Equal("pin.zip", Code(Zip(("readme.txt", "x")), "pins.zip", 1 << 20));
        // Data starting with the PK\3\4 local-header signature is treated as a zip even with no
        // file name, and a truncated header fails as pin.zip.
        Assert.Equal("pin.zip", Code([(byte)'P', (byte)'K', 3, 4, 0, 0, 0], null, 1 << 20));
        // A zip whose CSV entry is 900 bytes is refused as too big against a 100-byte limit.
        Assert.Equal("pin.too_big", Code(Zip(("pins.csv", new string('9', 900))), "pins.zip", 100));

        // The state key is lower case, turns "&" into "and", drops a leading "The" and removes
        // spaces. Differently written names therefore compare equal.
        Assert.Equal("andamanandnicobarislands", PinCodeImporter.StateKey("The Andaman & Nicobar Islands"));
        Assert.Equal(PinCodeImporter.StateKey("ANDAMAN AND NICOBAR ISLANDS"), PinCodeImporter.StateKey(" the andaman & nicobar islands "));
        Assert.Equal("New Delhi", PinCodeImporter.Title("NEW DELHI"));
        // All-caps names are title-cased, while names already in mixed case are kept as they are.
        // Null passes through.
        Assert.Equal("McLeod Ganj", PinCodeImporter.Title("McLeod Ganj"));
        Assert.Null(PinCodeImporter.Title(null));
        // The row count in the summary is grouped with commas.
        Assert.Equal("1,234,567 rows: 2 offices added, 0 updated, 0 unchanged, 0 with errors; 0 PIN codes added, 0 updated; 0 cities added.",
            new PinImportResult(1_234_567, 2, 0, 0, 0, 0, 0, 0, [], TimeSpan.Zero).Summary);
    }
}
