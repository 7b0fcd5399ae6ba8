using System.Globalization;
using System.Text;
using Alnotra.Core.Common.Qr;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Billing;

/// <summary>
/// An invoice or receipt rendered as a PDF, by hand. The constraint that shapes this
/// file is that a bill must be legible to anyone who needs to pay it, from a field officer to
/// a CA. So: A4, black on white, no colour, no background art, type that an accountant reads
/// without zooming, and the numbers that matter — GST number, amounts in words, the IRN —
/// presented plainly rather than in a designed flourish.
///
/// Text is Helvetica, a standard PDF font that every reader has built in, so no font is
/// embedded. Only printable ASCII is written; the rupee sign, the middle dot and the en-dash
/// get plain substitutes, and the fallback for anything else is a question mark.
///
/// The PDF is assembled directly: a catalogue, a page tree, a regular and a bold Helvetica font
/// object, the logo embedded as a JPEG XObject, then a content stream (which simply places lines
/// of text and rules) and a page object per page, and the cross-reference table with every
/// offset counted in bytes. An e-invoice also carries a QR code drawn as black squares beside
/// its IRN.
/// </summary>
public static class InvoicePdf
{
    /// <summary>
    /// A4 in PDF points (595 × 842), with a 48-point margin. The first baseline on every page is H
    /// - M = 794.
    /// </summary>
    private const float W = 595, H = 842, M = 48;
    // The logo's height on the page, in points; its width follows the image's aspect ratio.
    private const float LogoHeight = 46;

    /// <summary>The PDF for an invoice, built from the stored bill so it reprints unchanged.</summary>
    public static Task<InvoiceDocument> ForInvoiceAsync(object db, Invoice inv, BillingOptions o,
        CancellationToken ct)
        => Alnotra.Ops.Contracts.OpsGateway.Current.CallAsync<InvoiceDocument>(
            "InvoicePdf.ForInvoiceAsync", false, new object[] { inv, o }, ct);

    /// <summary>The PDF for a receipt.</summary>
    public static Task<InvoiceDocument> ForReceiptAsync(object db, BillingPayment p, BillingOptions o,
        CancellationToken ct)
        => Alnotra.Ops.Contracts.OpsGateway.Current.CallAsync<InvoiceDocument>(
            "InvoicePdf.ForReceiptAsync", false, new object[] { p, o }, ct);

    public static byte[] Render(InvoiceDocument d)
    {
        // Each page is its own content stream, paired later with a page object in Assemble.
        var pages = new List<StringBuilder>();
        var p = NewPage(pages);
        float y = 794;

        // --- header: logo and document title -------------------------------------------------
        Logo(p, M, y - LogoHeight + 4, LogoHeight);
        y -= 70;
        Text(p, d.Title, M, y, 16, true);
        TextRight(p, "No. " + d.Number, W - M, y, 11, true);
        y -= 16;
        Text(p, d.SupplierName + " · GSTIN " + d.SupplierGstin, M, y, 9);
        TextRight(p, "Date " + d.Date, W - M, y, 9);
        y -= 12;
        Text(p, d.SupplierAddress, M, y, 9);
        if (d.Due != null) TextRight(p, "Due " + d.Due, W - M, y, 9);
        if (d.SupplierIds != null) { y -= 12; Text(p, d.SupplierIds, M, y, 8); }

        // --- parties -------------------------------------------------------------------------
        y -= 26;
        Text(p, "Bill to", M, y, 8, true);
        Text(p, "Place of supply", 340, y, 8, true);
        y -= 12;
        Text(p, d.BuyerName, M, y, 10, true);
        Text(p, d.PlaceOfSupply, 340, y, 9);
        y -= 12;
        if (d.BuyerGstin != null) { Text(p, "GSTIN " + d.BuyerGstin, M, y, 9); y -= 12; }
        foreach (var line in Wrap(d.BuyerAddress, 70)) { Text(p, line, M, y, 9); y -= 11; }
        if (d.Reference != null) { Text(p, d.Reference, M, y, 9); y -= 11; }

        // --- the bill ------------------------------------------------------------------------
        y -= 12;
        Header();
        foreach (var l in d.Lines)
        {
            var desc = Wrap(l.Description, 52).DefaultIfEmpty("").ToList();
            // A row that would run below 200 points moves to a new page, and the column header is
            // repeated there. For example, a three-line description at y = 230 breaks, since 230 -
            // 33 = 197. p and y must be reset before Header() runs, because Header draws on the
            // captured p at the captured y.
            if (y - desc.Count * 11 < 200) { p = NewPage(pages); y = 794; Header(); }
            Text(p, desc[0], M, y, 9);
            Text(p, l.Sac, 330, y, 9);
            TextRight(p, l.Quantity, 400, y, 9);
            TextRight(p, l.Rate, 470, y, 9);
            TextRight(p, l.Taxable, W - M, y, 9);
            foreach (var more in desc.Skip(1)) { y -= 11; Text(p, more, M, y, 9); }
            y -= 14;
        }
        Line(p, M, y + 6, W - M, y + 6);

        y -= 8;
        Room(Math.Max(d.Totals.Sum(t => t.Label == d.Totals[^1].Label ? 16f : 12f), 11 + Wrap(d.AmountInWords, 55).Count() * 11f));
        var numbersTop = y;
        foreach (var (label, value) in d.Totals)
        {
            // The last totals row is taken as the grand total and drawn larger. Any row whose
            // label equals that last label is emphasised too.
            bool bold = label == d.Totals[^1].Label;
            Text(p, label, 360, y, bold ? 11 : 9, bold);
            TextRight(p, value, W - M, y, bold ? 11 : 9, bold);
            y -= bold ? 16 : 12;
        }

        // --- the amount in words beside the totals, then the notes below both ----------------
        var wordsY = numbersTop;
        Text(p, "Amount in words:", M, wordsY, 8, true);
        wordsY -= 11;
        foreach (var line in Wrap(d.AmountInWords, 55)) { Text(p, line, M, wordsY, 9); wordsY -= 11; }
        // Notes start below whichever column ends lower. For example, totals of 9, 9 and 11 point
        // rows use 12 + 12 + 16 = 40 points, while a two-line amount in words uses 33.
        y = Math.Min(y, wordsY) - 16;

        if (d.PricesIncludeTax)
            { Room(0); Text(p, "Prices are inclusive of GST; the taxable value and tax are worked back from them.", M, y, 8); y -= 10; }
        if (d.Notes != null)
            foreach (var line in Wrap(d.Notes, 95)) { Room(0); Text(p, line, M, y, 8); y -= 10; }
        if (d.Declaration != null)
            foreach (var line in Wrap(d.Declaration, 95)) { Room(0); Text(p, line, M, y, 8, true); y -= 10; }
        if (d.BankDetails != null)
        {
            y -= 4;
            foreach (var line in Wrap(d.BankDetails, 110)) { Room(0); Text(p, line, M, y, 8); y -= 10; }
        }

        Room(66);
        y -= 30;
        TextRight(p, "For " + d.SupplierName, W - M, y, 9, true);
        y -= 36;
        // The signatory's name sits 11 points above its label, inside the 36-point gap under "For
        // ...".
        if (d.Signatory != null) TextRight(p, d.Signatory, W - M, y + 11, 9);
        TextRight(p, "Authorised signatory", W - M, y, 8);

        // --- the e-invoice stamp: a QR code and the IRN --------------------------------------
        if (d.EInvoice is { } ei)
        {
            y -= 18;
            const float qrSize = 118;
            // The stamp needs 118 points plus a 50-point floor, which keeps it clear of the footer
            // at 36.
            Room(qrSize);                                            // keep the stamp on one page
            // The signed QR payload is preferred, and the bare IRN is the fallback. If encoding
            // yields null, the text is still printed without a code.
            var qr = QrCode.Encode(ei.SignedQr ?? ei.Irn);
            if (qr != null) Qr(p, qr, M, y - qrSize, qrSize);
            float tx = M + qrSize + 14;                              // the text sits beside the QR
            Text(p, ei.Simulated ? "SIMULATED e-invoice (not registered with the IRP)" : "e-Invoice", tx, y - 10, 9, true);
            // An IRN longer than 32 characters continues on the next line.
            Text(p, "IRN: " + (ei.Irn.Length > 32 ? ei.Irn[..32] : ei.Irn), tx, y - 24, 8);
            if (ei.Irn.Length > 32) Text(p, ei.Irn[32..], tx + 22, y - 34, 8);
            if (ei.AckNo != null) Text(p, "Ack No: " + ei.AckNo, tx, y - 48, 8);
            if (ei.AckDate != null) Text(p, "Ack Date: " + ei.AckDate, tx, y - 60, 8);
        }

        // The footer is written at a fixed height, on the final page only.
        Text(p, "This is a computer-generated document.", M, 36, 7);
        return Assemble(pages);

        void Header()
        {
            Line(p, M, y + 4, W - M, y + 4);
            Text(p, "Description", M, y - 8, 8, true);
            Text(p, "SAC", 330, y - 8, 8, true);
            TextRight(p, "Qty", 400, y - 8, 8, true);
            TextRight(p, d.PricesIncludeTax ? "Rate (incl. GST)" : "Rate", 470, y - 8, 8, true);
            TextRight(p, "Taxable", W - M, y - 8, 8, true);
            y -= 14;
            Line(p, M, y, W - M, y);
            y -= 12;
        }

        void Room(float need)
        {
            if (y - need < 50) { p = NewPage(pages); y = 794; }
        }
    }

    /// <summary>Indian digit grouping: 10,40,000 rather than 1,040,000.</summary>
    public static string Money(decimal v) => v.ToString("#,##0.00", CultureInfo.GetCultureInfo("en-IN"));

    /// <summary>Invoice date format: 10 Oct 2024.</summary>
    private static string D(DateOnly d) => d.ToString("dd MMM yyyy", CultureInfo.InvariantCulture);

    // --- minimal PDF drawing ------------------------------------------------------------------

    private static StringBuilder NewPage(List<StringBuilder> pages) { var s = new StringBuilder(); pages.Add(s); return s; }

    /// <summary>
    /// The invariant culture guarantees the '.' decimal point that PDF numbers require.
    /// </summary>
    private static void Text(StringBuilder p, string s, float x, float y, float size, bool bold = false)
        => p.Append(CultureInfo.InvariantCulture,
            $"BT /{(bold ? "F2" : "F1")} {size:0.#} Tf {x:0.##} {y:0.##} Td ({Escape(s)}) Tj ET\n");

    private static void TextRight(StringBuilder p, string s, float right, float y, float size, bool bold = false)
        => Text(p, s, right - Width(s, size, bold), y, size, bold);

    /// <summary>The logo image, placed with its lower-left corner at (x, y) and drawn at its own
    /// aspect ratio.</summary>
    private static void Logo(StringBuilder p, float x, float y, float height)
    {
        // The image is 360 by 205, wider than tall, drawn at its own ratio.
        float width = height * ImageData.Width / ImageData.Height;
        // The cm matrix scales the unit-square image to width × height at (x, y). q and Q keep
        // that scaling from affecting later drawing.
        p.Append(CultureInfo.InvariantCulture, $"q {width:0.##} 0 0 {height:0.##} {x:0.##} {y:0.##} cm /Im1 Do Q\n");
    }

    /// <summary>A QR code as black squares: one rectangle per module plus a one-module margin.
    /// Drawn straight into the page's content stream, so no image resource is involved.</summary>
    private static void Qr(StringBuilder p, QrSymbol sym, float x, float y, float size)
    {
        // Module size in points. For example, a 25-module symbol at 118 points gives 118 / 27 ≈
        // 4.37 points per module.
        float m = size / (sym.Size + 2);     // +2: a one-module margin each side
        // PDF y runs upward, so row r's lower edge is r + 2 modules down from the top, counting
        // the margin.
        p.Append("0 g\n");                    // black fill
        for (int r = 0; r < sym.Size; r++)
            for (int c = 0; c < sym.Size; c++)
                if (sym[c, r])
                    p.Append(CultureInfo.InvariantCulture,
                        $"{x + (c + 1) * m:0.###} {y + size - (r + 2) * m:0.###} {m:0.###} {m:0.###} re\n");
        // One fill paints every rectangle queued above.
        p.Append("f\n");
    }

    /// <summary>A rule around the table header and under the lines; everything else is plain text.</summary>
    private static void Line(StringBuilder p, float x1, float y1, float x2, float y2)
        => p.Append(CultureInfo.InvariantCulture, $"0.6 w {x1:0.##} {y1:0.##} m {x2:0.##} {y2:0.##} l S\n");

    /// <summary>Rough advance width of Helvetica: the one fiddly bit of hand-rendered PDF is that
    /// text alignment needs per-glyph widths. Right-aligning is the only place this matters, so
    /// an approximation is enough — the column just needs a right edge.</summary>
    private static float Width(string s, float size, bool bold)
    {
        // Widths are in ems: the summed per-glyph factors times the font size. For example, "Rate"
        // at 9 points is (0.667 + 0.556 + 0.333 + 0.556) × 9 ≈ 19 points.
        float w = 0;
        foreach (char c in s)
            w += c switch
            {
                ' ' or '.' or ',' or ':' or ';' or 'i' or 'l' or 'I' or 'j' or '\'' => .278f,
                '-' or '/' or '(' or ')' or 'f' or 'r' or 't' => .333f, 'm' or 'M' or 'W' => .833f,
                'w' => .722f,
                _ => char.IsUpper(c) ? .667f : .556f,
            };
        // Bold is treated as 4% wider.
        return w * size * (bold ? 1.04f : 1);
    }

    /// <summary>
    /// Greedy word wrap by character count. A word longer than max stays whole on its own line.
    /// Empty or all-space input yields no lines.
    /// </summary>
    private static IEnumerable<string> Wrap(string s, int max)
    {
        var line = new StringBuilder();
        foreach (var word in s.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            if (line.Length > 0 && line.Length + word.Length + 1 > max) { yield return line.ToString(); line.Clear(); }
            if (line.Length > 0) line.Append(' ');
            line.Append(word);
        }
        if (line.Length > 0) yield return line.ToString();
    }

    /// <summary>PDF string escaping: the three characters the grammar reserves, plus a fallback
    /// for anything outside printable ASCII, which comes out as a question mark rather than
    /// breaking the line.</summary>
    private static string Escape(string s)
    {
        var sb = new StringBuilder(s.Length);
        // The rupee sign, the middle dot and the en-dash are common here, so they are
        // substituted rather than printed as a question mark.
        var safe = s.Replace("₹", "Rs.", StringComparison.Ordinal)
                    .Replace("·", "-", StringComparison.Ordinal)
                    .Replace("–", "-", StringComparison.Ordinal);
        // Substitution runs first; otherwise these characters would fall to '?' below. Control
        // characters such as newlines also become '?'. A character outside the BMP yields two '?',
        // one per UTF-16 unit.
        foreach (char c in safe)
            if (c is '(' or ')' or '\\') sb.Append('\\').Append(c);
            else if (c is < (char)32 or > '~') sb.Append('?');
            else sb.Append(c);
        return sb.ToString();
    }

    private static byte[] Assemble(List<StringBuilder> pages)
    {
        // Objects: 1 catalogue, 2 page tree, 3 and 4 fonts, 5 the image, then content+page pairs.
        var objects = new List<string>                                 // objects 1..; id = position+1
        {
            "<< /Type /Catalog /Pages 2 0 R >>", "",
            "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
            "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica-Bold /Encoding /WinAnsiEncoding >>",
            // The logo, a JPEG written as hex so the whole file stays ASCII.
            $"<< /Type /XObject /Subtype /Image /Width {ImageData.Width} /Height {ImageData.Height} " +
            $"/ColorSpace /DeviceRGB /BitsPerComponent 8 /Filter [/ASCIIHexDecode /DCTDecode] " +
            $"/Length {ImageData.Hex.Length + 1} >>\nstream\n{ImageData.Hex}>\nendstream",
        };
        var pageIds = new List<int>();
        foreach (var page in pages)
        {
            string stream = page.ToString();                            // content stream, by hand
            // The length is counted in bytes. Every drawing call ends with a newline, so
            // "endstream" starts on its own line.
            objects.Add($"<< /Length {Encoding.ASCII.GetByteCount(stream)} >>\nstream\n{stream}endstream");
            // After the Add, the count is this object's 1-based id. For example, the first page's
            // content is object 6 and its page object is 7.
            int content = objects.Count;                                // 1-based
            objects.Add($"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {W:0} {H:0}] /Resources << " +
                        $"/Font << /F1 3 0 R /F2 4 0 R >> /XObject << /Im1 5 0 R >> >> " +
                        $"/Contents {content} 0 R >>");
            pageIds.Add(objects.Count);
        }
        // Object 2, the page tree, is filled last, once every page object's id is known. Pages
        // refer to it as their Parent.
        objects[1] = $"<< /Type /Pages /Kids [{string.Join(' ', pageIds.Select(i => i + " 0 R"))}] /Count {pageIds.Count} >>";

        // Serialise with a cross-reference table. Offsets must be byte offsets, hence the encode.
        var file = new StringBuilder("%PDF-1.4\n");
        var offsets = new List<int>();
        for (int i = 0; i < objects.Count; i++)
        {
            // Byte offsets are what the cross-reference table needs.
            offsets.Add(Encoding.ASCII.GetByteCount(file.ToString()));
            file.Append(CultureInfo.InvariantCulture, $"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
        }
        int xref = Encoding.ASCII.GetByteCount(file.ToString());
        // Entry 0 is the head of the free list, with generation 65535. Each entry is exactly 20
        // bytes, hence the space before each newline.
        file.Append(CultureInfo.InvariantCulture, $"xref\n0 {objects.Count + 1}\n0000000000 65535 f \n");
        foreach (var offset in offsets)
            file.Append(CultureInfo.InvariantCulture, $"{offset:0000000000} 00000 n \n");
        // /Size counts object 0 as well, hence + 1.
        file.Append(CultureInfo.InvariantCulture, $"trailer\n<< /Size {objects.Count + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
        // After Escape, the text content is plain ASCII, so counting bytes and characters agree.
        return Encoding.ASCII.GetBytes(file.ToString());
    }
}
