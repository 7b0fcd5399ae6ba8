/*
 * Builds an .xlsx package in memory and returns its bytes. Write first settles unique sheet names,
 * then writes each zip part in turn through Entry, which gives each body a fresh XmlWriter. The
 * parts must agree on numbering. Sheet i is listed as /xl/worksheets/sheet{i}.xml in the content
 * types and gets r:id rId{i} in the workbook. workbook.xml.rels resolves that id to the same path,
 * and styles take the next free id. Sheet and Row fill each worksheet: IsNumber picks numeric or
 * inline-string cells, Column names the cells, and Clean drops characters XML cannot hold.
 */
using System.Globalization;
using System.IO.Compression;
using System.Text;
using System.Xml;

namespace Alnotra.Core.Data.Content
{
    /// <summary>A report table written as an OOXML workbook (.xlsx), by hand: the table on the first
    /// sheet with its key figures below it, then one sheet per extra section. Cells are written as
    /// inline strings, never as formulas, so a value starting with <c>=</c> stays text; a cell that
    /// is a plain number ("1250", "-12.50") is written as a number so the sheet can sum it.</summary>
    internal static class XlsxWriter
    {
        /// <summary>
        /// Main is the namespace of every workbook, style and worksheet element. Rel qualifies the
        /// r:id attributes that point into workbook.xml.rels, and PkgRel is the namespace of both
        /// relationship parts.
        /// </summary>
        private const string Main = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
        private const string Rel = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        private const string PkgRel = "http://schemas.openxmlformats.org/package/2006/relationships";

        public static byte[] Write(ReportTable t)
        {
            // The first sheet is the table itself; each section gets its own sheet after it.
            var sheets = new List<(string Name, ReportTable Table, bool WithKpis)> { (SheetName(t.Title, 1), t, true) };
            // A section's fallback name uses its 1-based sheet position: the first section is
            // sheet 2, so a blank section title becomes Sheet2.
            foreach (var s in t.Sections) sheets.Add((SheetName(s.Title, sheets.Count + 1), s, false));
            // Sheet names must be unique in a workbook, ignoring case.
            var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < sheets.Count; i++)
            {
                var name = sheets[i].Name;
                // Each clash retries with a growing suffix added to the sheet's own name, not to
                // the last attempt. Three sections titled Sales become Sales, Sales (2) and Sales
                // (3). The base is cut so that name plus suffix stays within 31 characters.
                for (int n = 2; !seen.Add(name); n++)
                {
                    var suffix = " (" + n.ToString(CultureInfo.InvariantCulture) + ")";
                    name = sheets[i].Name[..Math.Min(sheets[i].Name.Length, 31 - suffix.Length)] + suffix;
                }
                sheets[i] = sheets[i] with { Name = name };
            }

            // leaveOpen keeps the MemoryStream usable after the archive is disposed. The archive
            // writes its central directory only on dispose, so ToArray must run after the inner
            // using block ends.
            using var ms = new MemoryStream();
            using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, leaveOpen: true))
            {
                Entry(zip, "[Content_Types].xml", w =>
                {
                    w.WriteStartElement("Types", "http://schemas.openxmlformats.org/package/2006/content-types");
                    Default(w, "rels", "application/vnd.openxmlformats-package.relationships+xml");
                    Default(w, "xml", "application/xml");
                    Override(w, "/xl/workbook.xml", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml");
                    Override(w, "/xl/styles.xml", "application/vnd.openxmlformats-officedocument.spreadsheetml.styles+xml");
                    for (int i = 1; i <= sheets.Count; i++)
                        Override(w, $"/xl/worksheets/sheet{i}.xml", "application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml");
                    w.WriteEndElement();
                });
                Entry(zip, "_rels/.rels", w =>
                {
                    w.WriteStartElement("Relationships", PkgRel);
                    Relationship(w, "rId1", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument", "xl/workbook.xml");
                    w.WriteEndElement();
                });
                Entry(zip, "xl/workbook.xml", w =>
                {
                    w.WriteStartElement("workbook", Main);
                    // Declaring the r prefix once on the root lets every sheet's id attribute
                    // reuse it, instead of XmlWriter inventing a prefix on each element.
                    w.WriteAttributeString("xmlns", "r", null, Rel);
                    w.WriteStartElement("sheets", Main);
                    for (int i = 0; i < sheets.Count; i++)
                    {
                        w.WriteStartElement("sheet", Main);
                        w.WriteAttributeString("name", sheets[i].Name);
                        w.WriteAttributeString("sheetId", (i + 1).ToString(CultureInfo.InvariantCulture));
                        w.WriteAttributeString("id", Rel, "rId" + (i + 1).ToString(CultureInfo.InvariantCulture));
                        w.WriteEndElement();
                    }
                    w.WriteEndElement();
                    w.WriteEndElement();
                });
                Entry(zip, "xl/_rels/workbook.xml.rels", w =>
                {
                    w.WriteStartElement("Relationships", PkgRel);
                    for (int i = 1; i <= sheets.Count; i++)
                        Relationship(w, "rId" + i.ToString(CultureInfo.InvariantCulture),
                            "http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet", $"worksheets/sheet{i}.xml");
                    Relationship(w, "rId" + (sheets.Count + 1).ToString(CultureInfo.InvariantCulture),
                        "http://schemas.openxmlformats.org/officeDocument/2006/relationships/styles", "styles.xml");
                    w.WriteEndElement();
                });
                // Two cell formats: 0 plain, 1 bold for the header rows.
                Entry(zip, "xl/styles.xml", w =>
                {
                    w.WriteStartElement("styleSheet", Main);
                    w.WriteStartElement("fonts", Main);
                    w.WriteAttributeString("count", "2");
                    w.WriteStartElement("font", Main); w.WriteEndElement();
                    w.WriteStartElement("font", Main); w.WriteStartElement("b", Main); w.WriteEndElement(); w.WriteEndElement();
                    w.WriteEndElement();
                    w.WriteStartElement("fills", Main);
                    w.WriteAttributeString("count", "1");
                    w.WriteStartElement("fill", Main); w.WriteStartElement("patternFill", Main); w.WriteAttributeString("patternType", "none"); w.WriteEndElement(); w.WriteEndElement();
                    w.WriteEndElement();
                    w.WriteStartElement("borders", Main);
                    w.WriteAttributeString("count", "1");
                    w.WriteStartElement("border", Main); w.WriteEndElement();
                    w.WriteEndElement();
                    w.WriteStartElement("cellXfs", Main);
                    w.WriteAttributeString("count", "2");
                    w.WriteStartElement("xf", Main); w.WriteAttributeString("fontId", "0"); w.WriteEndElement();
                    // Row marks bold cells with s="1", which selects this second xf, and its
                    // fontId 1 is the font holding the b element. The counts and the order of
                    // fonts and xfs must stay in step with that attribute.
                    w.WriteStartElement("xf", Main); w.WriteAttributeString("fontId", "1"); w.WriteAttributeString("applyFont", "1"); w.WriteEndElement();
                    w.WriteEndElement();
                    w.WriteEndElement();
                });
                for (int i = 0; i < sheets.Count; i++)
                {
                    var (_, table, withKpis) = sheets[i];
                    Entry(zip, $"xl/worksheets/sheet{i + 1}.xml", w => Sheet(w, table, withKpis));
                }
            }
            return ms.ToArray();
        }

        /// <summary>The header row, the rows, then (first sheet only) the key figures and the note.</summary>
        private static void Sheet(XmlWriter w, ReportTable t, bool withKpis)
        {
            w.WriteStartElement("worksheet", Main);
            w.WriteStartElement("sheetData", Main);
            // r counts rows from 1 and is raised before each write. A bare r++ skips a number with
            // no row element, which reads as a blank row. With two data rows and two key figures,
            // the header is row 1 and the data are rows 2 and 3. Row 4 is blank, Key figures is
            // row 5, and the figures are rows 6 and 7, then a blank row 8 and the note in row 9.
            int r = 0;
            Row(w, ++r, t.Columns, bold: true);
            foreach (var row in t.Rows) Row(w, ++r, row, bold: false);
            if (withKpis && t.Kpis.Count > 0)
            {
                r++;                                       // a blank row before the block
                Row(w, ++r, ["Key figures"], bold: true);
                foreach (var k in t.Kpis)
                    Row(w, ++r, k.Sub is null ? [k.Label, k.Value] : [k.Label, k.Value, k.Sub], bold: false);
            }
            // The note goes on every sheet whose table has one, sections included, not only on the
            // first sheet.
            if (t.Note is not null) { r++; Row(w, ++r, [t.Note], bold: false); }
            w.WriteEndElement();
            w.WriteEndElement();
        }

        private static void Row(XmlWriter w, int r, IReadOnlyList<string> cells, bool bold)
        {
            var rn = r.ToString(CultureInfo.InvariantCulture);
            w.WriteStartElement("row", Main);
            w.WriteAttributeString("r", rn);
            for (int c = 0; c < cells.Count; c++)
            {
                // A null cell is written as an empty text cell, so every index in the list still
                // produces a c element.
                var v = cells[c] ?? "";
                w.WriteStartElement("c", Main);
                w.WriteAttributeString("r", Column(c) + rn);
                if (bold) w.WriteAttributeString("s", "1");
                if (IsNumber(v))
                {
                    // With no t attribute the cell type is number. The text goes in unchanged, so
                    // -12.50 is stored as those characters and parsed by the reader.
                    w.WriteElementString("v", Main, v);
                }
                else
                {
                    w.WriteAttributeString("t", "inlineStr");
                    w.WriteStartElement("is", Main);
                    w.WriteStartElement("t", Main);
                    // Leading or trailing spaces are kept only when the text says so.
                    if (v.Length > 0 && (char.IsWhiteSpace(v[0]) || char.IsWhiteSpace(v[^1])))
                        w.WriteAttributeString("xml", "space", null, "preserve");
                    w.WriteString(Clean(v));
                    w.WriteEndElement();
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
            w.WriteEndElement();
        }

        /// <summary>A plain invariant number: an optional minus, digits, an optional fraction. Grouped
        /// amounts ("1,20,000.00"), percentages and dashes stay text, as they were shown.</summary>
        private static bool IsNumber(string v)
        {
            // Anything over 15 characters stays text, so a run of 16 digits is never written as a
            // number. An empty string is text too.
            if (v.Length == 0 || v.Length > 15) return false;
            // The loop accepts one dot, and only after a digit. -12.50 passes with four digits and
            // one dot, .5 and 1.2.3 fail, and 1,250 fails at the comma.
            int i = v[0] == '-' ? 1 : 0, digits = 0, dots = 0;
            for (; i < v.Length; i++)
            {
                if (char.IsAsciiDigit(v[i])) digits++;
                else if (v[i] == '.' && dots == 0 && digits > 0) dots++;
                else return false;
            }
            // A leading zero ("007", a PIN or a code) is text, so it keeps its zeros.
            var start = v[0] == '-' ? 1 : 0;
            // 0, -0 and 0.5 pass because a lone zero or a zero before the dot is allowed. 007 and
            // -01 fail.
            if (v.Length - start > 1 && v[start] == '0' && v[start + 1] != '.') return false;
            return digits > 0 && v[^1] != '.';
        }

        /// <summary>Column letters: 0 → A, 25 → Z, 26 → AA.</summary>
        private static string Column(int c)
        {
            var s = "";
            // This is bijective base 26: c is made 1-based, each step takes (c - 1) % 26 as the
            // next letter from the right and carries (c - 1) / 26. For c = 27 the value 28 gives
            // B, then 1 gives A, so the result is AB.
            for (c++; c > 0; c = (c - 1) / 26) s = (char)('A' + (c - 1) % 26) + s;
            return s;
        }

        /// <summary>A sheet name: at most 31 characters, none of <c>: \ / ? * [ ]</c>, never blank.</summary>
        private static string SheetName(string title, int n)
        {
            var sb = new StringBuilder();
            // Each forbidden character becomes a space rather than vanishing, so Q1: Sales/Returns
            // keeps its words apart as Q1  Sales Returns.
            foreach (var ch in title ?? "") sb.Append(ch is ':' or '\\' or '/' or '?' or '*' or '[' or ']' ? ' ' : ch);
            // Spaces are trimmed first, then apostrophes. The 31-character cut comes after and is
            // trimmed again, so the cut never leaves a trailing space.
            var name = sb.ToString().Trim().Trim('\'');
            if (name.Length > 31) name = name[..31].TrimEnd();
            return name.Length == 0 ? "Sheet" + n.ToString(CultureInfo.InvariantCulture) : name;
        }

        /// <summary>Characters XML 1.0 cannot carry are dropped.</summary>
        private static string Clean(string s)
        {
            // The scan returns the string itself when every character is allowed, and builds a
            // filtered copy only at the first bad one. Surrogate halves are let through so that
            // pairs such as emoji survive, since IsXmlChar rejects each half on its own. A control
            // character such as U+0001 would otherwise make XmlWriter throw.
            foreach (var ch in s)
                if (!XmlConvert.IsXmlChar(ch) && !char.IsSurrogate(ch))
                    return new string(s.Where(x => XmlConvert.IsXmlChar(x) || char.IsSurrogate(x)).ToArray());
            return s;
        }

        private static void Entry(ZipArchive zip, string name, Action<XmlWriter> body)
        {
            // In create mode the archive allows one open entry at a time. The usings dispose the
            // writer first, flushing it, then the entry stream, before the next Entry call opens
            // another.
            using var stream = zip.CreateEntry(name, CompressionLevel.Optimal).Open();
            using var w = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false) });
            // This writes an XML declaration with standalone="yes", and no byte-order mark given
            // the encoding above. WriteEndDocument closes any element a body left open.
            w.WriteStartDocument(true);
            body(w);
            w.WriteEndDocument();
        }

        private static void Default(XmlWriter w, string ext, string type)
        {
            w.WriteStartElement("Default", "http://schemas.openxmlformats.org/package/2006/content-types");
            w.WriteAttributeString("Extension", ext);
            w.WriteAttributeString("ContentType", type);
            w.WriteEndElement();
        }

        private static void Override(XmlWriter w, string part, string type)
        {
            w.WriteStartElement("Override", "http://schemas.openxmlformats.org/package/2006/content-types");
            w.WriteAttributeString("PartName", part);
            w.WriteAttributeString("ContentType", type);
            w.WriteEndElement();
        }

        /// <summary>
        /// Target is relative to the folder of the part the rels file belongs to. In
        /// xl/_rels/workbook.xml.rels, worksheets/sheet1.xml resolves to xl/worksheets/sheet1.xml.
        /// </summary>
        private static void Relationship(XmlWriter w, string id, string type, string target)
        {
            w.WriteStartElement("Relationship", PkgRel);
            w.WriteAttributeString("Id", id);
            w.WriteAttributeString("Type", type);
            w.WriteAttributeString("Target", target);
            w.WriteEndElement();
        }
    }
}
