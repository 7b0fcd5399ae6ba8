/*
 * These xUnit tests pin down the invoice arithmetic and the invoice PDF. The first test covers how
 * GST is split, worked back out of an inclusive amount, and how the financial year, amount in
 * words and money format are produced. The PDF tests take the bytes from InvoicePdf.Render as
 * ASCII text. They check the file structure with regular expressions, then rebuild the e-invoice
 * QR code from the drawn rectangles and decode it. Doc builds the shared sample invoice, and
 * ReadQr is the only way the tests see the QR content.
 */
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Alnotra.Core.Data.Billing;
using ZXing.Common;
using ZXing.QrCode.Internal;

namespace Alnotra.Tests.Data;

public class InvoiceTests
{
    [Fact]
    public void Gst_splits_backs_out_and_words_add_up()
    {
        // Intra-state halves are rounded on their own; inter-state is one IGST figure.
        Assert.Equal((9m, 9m, 0m), InvoiceService.Tax(100m, 18m, interState: false));
        Assert.Equal((0m, 0m, 18m), InvoiceService.Tax(100m, 18m, interState: true));
        // With 0.50 at 5%, each 2.5% half is 0.0125, which rounds to 0.01. Because the halves are
        // rounded separately, the intra-state tax totals 0.02.
        Assert.Equal((0.01m, 0.01m, 0m), InvoiceService.Tax(0.50m, 5m, false));
        // The same 0.025 as one IGST figure comes out as 0.03, so the midpoint rounds up here, not
        // to even.
        Assert.Equal((0m, 0m, 0.03m), InvoiceService.Tax(0.50m, 5m, true));

        // Backing out keeps every paisa: the parts always sum to the inclusive amount.
        Assert.Equal((100m, 9m, 9m, 0m), InvoiceService.BackOut(118m, 18m, false));
        // For inter-state, 118 inclusive at 18% backs out to 100 taxable and 18 IGST, with both
        // halves zero.
        Assert.Equal((100m, 0m, 0m, 18m), InvoiceService.BackOut(118m, 18m, true));
        // At a zero rate the whole inclusive amount stays taxable value.
        Assert.Equal((50m, 0m, 0m, 0m), InvoiceService.BackOut(50m, 0m, false));
        foreach (var inclusive in new[] { 0.05m, 99.99m, 1234.57m, 100_000.01m })
        {
            var (t, c, s, i) = InvoiceService.BackOut(inclusive, 18m, false);
            Assert.Equal(inclusive, t + c + s + i);
            // Splitting an odd paisa of tax between CGST and SGST may leave the halves one paisa
            // apart, never more.
            Assert.True(Math.Abs(c - s) <= 0.01m);
        }

        // The financial year runs from April to March, so June 2026 falls in 2026-27 and 31 March
        // 2026 still falls in 2025-26.
        Assert.Equal("2026-27", InvoiceService.FinancialYear(new DateOnly(2026, 6, 10)));
        Assert.Equal("2025-26", InvoiceService.FinancialYear(new DateOnly(2026, 3, 31)));
        // The end year is written as two digits, so the year starting April 1999 ends in "00".
        Assert.Equal("1999-00", InvoiceService.FinancialYear(new DateOnly(1999, 4, 1)));

        Assert.Equal("Rupees Zero only", InvoiceService.AmountInWords(0m));
        // Amounts are spoken in Indian units: 118,000 is one lakh eighteen thousand, and the paise
        // follow after "and".
        Assert.Equal("Rupees One Lakh Eighteen Thousand and Fifty Paise only", InvoiceService.AmountInWords(118_000.50m));
        Assert.Equal("Rupees Twelve Crore Thirty Four Lakh Fifty Six Thousand Seven Hundred Eighty Nine only",
            InvoiceService.AmountInWords(123_456_789m));
        // Money groups digits the Indian way, three at the end and then pairs: 1,040,000 becomes
        // 10,40,000.00.
        Assert.Equal("10,40,000.00", InvoicePdf.Money(1_040_000m));
    }

    /// <summary>
    /// This builds a fixed sample invoice with a chosen number of identical lines and an optional
    /// e-invoice stamp. The en dash, the ₹ signs and "PO (77)" are there to exercise character
    /// substitution and escaping in the PDF.
    /// </summary>
    private static InvoiceDocument Doc(int lines = 2, EInvoiceStamp? stamp = null) => new(
        "Tax Invoice", "INV-26028", "10 Oct 2026", "25 Oct 2026",
        "Alnotra Labs (Pvt) Ltd", "29ABCDE1234F1Z5", "1 MG Road, Bengaluru",
        "Sharma Traders", "07AAACS1234A1Z1", "12 Chandni Chowk, Delhi", "Delhi (07)",
        Enumerable.Range(1, lines).Select(i => new PdfLine($"Subscription line {i} – monthly", "998314", "1", "1,000.00", "1,000.00")).ToList(),
        [("Taxable value", "₹1,000.00"), ("IGST 18%", "₹180.00"), ("Total", "₹1,180.00")],
        "Rupees One Thousand One Hundred Eighty only", "PO (77)", "Thank you", "HDFC 0001 · IFSC HDFC0000001",
        EInvoice: stamp);

    /// <summary>The QR drawn in a page's content stream, read back from its rectangles.</summary>
    private static string? ReadQr(string pdf)
    {
        // Each match is an "x y w h re" rectangle operator on its own line. Only x, y and the
        // width are kept, and every matching rectangle is taken as one dark QR module of the same
        // size.
        var rects = Regex.Matches(pdf, @"^([\d.]+) ([\d.]+) ([\d.]+) [\d.]+ re$", RegexOptions.Multiline)
            .Select(m => (X: double.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture),
                          Y: double.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture),
                          M: double.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture))).ToList();
        if (rects.Count == 0) return null;
        // The first rectangle's width gives the module size. The smallest x and largest y mark the
        // top-left corner, because PDF y grows upwards.
        double m = rects[0].M, minX = rects.Min(r => r.X), maxY = rects.Max(r => r.Y);
        // Row indices are counted down from the largest y, so the grid is flipped into the
        // top-to-bottom order that ZXing expects.
        var cells = rects.Select(r => ((int)Math.Round((r.X - minX) / m), (int)Math.Round((maxY - r.Y) / m))).ToList();
        // The finder patterns put dark modules in the outermost row and column, so the largest
        // index plus one gives the symbol's side length.
        int n = cells.Max(c => Math.Max(c.Item1, c.Item2)) + 1;
        var bits = new BitMatrix(n);
        foreach (var (x, y) in cells) bits[x, y] = true;
        // The rebuilt matrix goes straight to ZXing's QR decoder with no image sampling. A null
        // result passes through as null.
        return new ZXing.QrCode.Internal.Decoder().decode(bits, null)?.Text;
    }

    [Fact]
    public void Pdf_is_well_formed_and_its_e_invoice_QR_reads_back()
    {
        const string signed = "eyJhbGciOiJSUzI1NiJ9.eyJJcm4iOiJhYmMifQ.sig";
        var irn = new string('a', 40) + new string('f', 24);
        // The IRN is 64 characters long, so the PDF must wrap it onto two lines, as checked below.
        var bytes = InvoicePdf.Render(Doc(stamp: new EInvoiceStamp(irn, "112010036563310", "2026-10-10 12:00", signed, Simulated: false)));
        // ASCII decoding maps each byte to exactly one char, so string indices equal the byte
        // offsets that the xref table records.
        var pdf = Encoding.ASCII.GetString(bytes);

        Assert.StartsWith("%PDF-1.4\n", pdf);
        Assert.EndsWith("%%EOF\n", pdf);
        // The cross-reference table points at every object, in bytes, and startxref at the table.
        int xref = int.Parse(Regex.Match(pdf, @"startxref\n(\d+)").Groups[1].Value, CultureInfo.InvariantCulture);
        // The number after startxref must be the byte offset of the "xref" keyword itself.
        Assert.StartsWith("xref\n", pdf[xref..]);
        var offsets = Regex.Matches(pdf[xref..], @"^(\d{10}) 00000 n $", RegexOptions.Multiline).Select(x => int.Parse(x.Groups[1].Value, CultureInfo.InvariantCulture)).ToList();
        Assert.Equal(7, offsets.Count);                     // catalogue, pages, 2 fonts, logo, content, page
        // The xref entries are in object order, so entry i must land exactly on the header of
        // object i+1.
        for (int i = 0; i < offsets.Count; i++) Assert.StartsWith($"{i + 1} 0 obj\n", pdf[offsets[i]..]);
        var len = int.Parse(Regex.Match(pdf, @"6 0 obj\n<< /Length (\d+) >>").Groups[1].Value, CultureInfo.InvariantCulture);
        // Seven characters past "stream\n", plus the declared /Length, must land on "endstream",
        // so the length counts the content bytes exactly.
        Assert.StartsWith("endstream", pdf[(pdf.IndexOf("stream\n", offsets[5], StringComparison.Ordinal) + 7 + len)..]);

        // Non-ASCII is substituted and PDF string delimiters escaped.
        Assert.Contains("(Total) Tj", pdf);
        // The rupee sign is replaced by "Rs." because the PDF strings are written in plain ASCII.
        Assert.Contains("(Rs.1,180.00) Tj", pdf);
        Assert.Contains("(PO \\(77\\)) Tj", pdf);
        Assert.Contains("(Subscription line 1 - monthly) Tj", pdf);
        // The IRN is split after 32 characters: the first half follows the "IRN: " label and the
        // rest goes on its own text line.
        Assert.Contains("(IRN: " + irn[..32] + ") Tj", pdf);
        Assert.Contains("(" + irn[32..] + ") Tj", pdf);
        // When a signed payload is present, that whole string is what the QR encodes.
        Assert.Equal(signed, ReadQr(pdf));

        // Without a signed payload the bare IRN goes into the code; without a stamp there is none.
        var bare = Encoding.ASCII.GetString(InvoicePdf.Render(Doc(stamp: new EInvoiceStamp("IRN123", null!, null!, null!, true))));
        // With no signed payload, the QR falls back to the IRN alone. The other stamp fields are
        // null here and do not stop rendering.
        Assert.Equal("IRN123", ReadQr(bare));
        Assert.Contains(@"(SIMULATED e-invoice \(not registered with the IRP\)) Tj", bare);
        // With no stamp, nothing matches the rectangle pattern, so ReadQr returns null.
        Assert.Null(ReadQr(Encoding.ASCII.GetString(InvoicePdf.Render(Doc()))));
    }

    [Fact]
    public void Long_bill_runs_onto_further_pages_with_the_header_repeated()
    {
        // Sixty lines cannot fit on one page, so the table must continue onto later pages.
        var pdf = Encoding.ASCII.GetString(InvoicePdf.Render(Doc(lines: 60)));
        // The page tree must list object 7 first and object 9 second, and report between two and
        // nine pages in total.
        Assert.Matches(@"/Type /Pages /Kids \[7 0 R 9 0 R( \d+ 0 R)*\] /Count [2-9]", pdf);
        int pages = int.Parse(Regex.Match(pdf, @"/Count (\d+)").Groups[1].Value, CultureInfo.InvariantCulture);
        // The table header is drawn once per page, so its count must equal the page count. Every
        // line still appears exactly once across the pages.
        Assert.Equal(pages, Regex.Matches(pdf, @"\(Description\) Tj").Count);
        Assert.Equal(60, Regex.Matches(pdf, @"\(Subscription line \d+ - monthly\) Tj").Count);
        // Every page uses the logo and both fonts.
        Assert.Equal(pages, Regex.Matches(pdf, @"/XObject << /Im1 5 0 R >>").Count);
    }
}
