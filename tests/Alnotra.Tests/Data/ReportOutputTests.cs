/*
 * Checks the report service's outputs and its catalogue lookups. The outputs are CSV and
 * plain-text renderings of a report table with its key figures and extra sections, and an XLSX
 * workbook built from the same table. The lookups cover definitions, capabilities, saved periods
 * and recipients. The sample table mixes numbers, a formula-like string, a quoted name and a
 * leading-zero code, so each output's escaping and cell typing can be seen.
 */
using System.IO.Compression;
using System.Xml.Linq;
using Alnotra.Core.Common.Time;
using Alnotra.Core.Data.Content;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Tests.Data;

public class ReportOutputTests
{
    /// <summary>
    /// Two sections share a title to force a unique sheet name, and the second has no rows.
    /// </summary>
    private static ReportTable Sample() => new("Collections / month", ["Month", "Amount", "Customer"],
        [["2026-04", "1250.50", "=cmd|' /C calc'!A0"], ["2026-05", "-12", "Sharma, \"Sons\""], ["2026-06", "007", "Rs. 1,20,000.00"]],
        Note: "GST excluded.")
    {
        Kpis = [new ReportKpi("Total", "1238.50"), new ReportKpi("Customers", "3", "2 new")],
        Sections = [new ReportTable("By city", ["City", "Paid"], [["Pune", "4"]]), new ReportTable("By city", ["City"], [])],
    };

    [Fact]
    public void Csv_and_mail_text_carry_every_block()
    {
        var csv = ReportService.Csv(Sample());
        // The report title is not written; key figures and each section follow as blocks after a
        // blank line, each with its own title. Plain numbers such as -12 and 007 stay unguarded,
        // while a leading equals sign gets an apostrophe.
        Assert.Equal(
            "Month,Amount,Customer\r\n" +
            "2026-04,1250.50,'=cmd|' /C calc'!A0\r\n" +
            "2026-05,-12,\"Sharma, \"\"Sons\"\"\"\r\n" +
            "2026-06,007,\"Rs. 1,20,000.00\"\r\n" +
            "\r\nKey figures\r\nTotal,1238.50\r\nCustomers,3,2 new\r\n" +
            "\r\nBy city\r\nCity,Paid\r\nPune,4\r\n" +
            "\r\nBy city\r\nCity\r\n", csv);
        // A minus that starts no number, a tab or a carriage return opens a formula too.
        Assert.Equal("'-2+3,-1.5,'\t=1,\"'\r=1\"\r\n", ReportService.Csv(new ReportTable("t", ["-2+3", "-1.5", "\t=1", "\r=1"], [])));

        // The rows are replaced by 45 long ones, to show the text output's limits.
        var text = ReportService.Text(Sample() with { Rows = Enumerable.Range(1, 45).Select(i => (IReadOnlyList<string>)[$"m{i}", "1", new string('x', 45)]).ToList() });
        var lines = text.Split("\r\n");
        Assert.Equal("Total: 1238.50", lines[0]);
        Assert.Equal("Customers: 3 (2 new)", lines[1]);
        Assert.Equal("", lines[2]);
        // Each column is padded to its widest cell plus two spaces: Month is five wide, so m1 is
        // padded to seven.
        Assert.Equal("Month  Amount  Customer", lines[3].TrimEnd());
        // Cells are cut to 30 characters.
        Assert.Equal("m1     1       " + new string('x', 30), lines[4]);
        // Only the first 40 rows are printed; the remaining 5 are pointed to the CSV, followed by
        // the note.
        Assert.Contains("... and 5 more rows in the CSV.\r\nGST excluded.\r\n", text);
        Assert.Equal(40, lines.Count(l => l.StartsWith('m')));
    }

    [Fact]
    public void Xlsx_is_a_workbook_with_typed_cells_and_a_sheet_per_section()
    {
        // The workbook is read back as a zip package, with each part parsed as XML.
        using var zip = new ZipArchive(new MemoryStream(ReportService.Xlsx(Sample())));
        XNamespace m = "http://schemas.openxmlformats.org/spreadsheetml/2006/main", r = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        XDocument Part(string name) => XDocument.Load(zip.GetEntry(name)!.Open());

        var types = Part("[Content_Types].xml").ToString();
        Assert.Contains("spreadsheetml.sheet.main+xml", types);
        Assert.Contains(Part("_rels/.rels").Root!.Elements().Single().Attribute("Target")!.Value, "xl/workbook.xml");
        var sheets = Part("xl/workbook.xml").Descendants(m + "sheet").ToList();
        // Sheet names drop the characters Excel forbids and stay unique.
        Assert.Equal(["Collections   month", "By city", "By city (2)"], sheets.Select(s => s.Attribute("name")!.Value));
        var rels = Part("xl/_rels/workbook.xml.rels").Root!.Elements().ToDictionary(e => e.Attribute("Id")!.Value, e => e.Attribute("Target")!.Value);
        // Each sheet's relationship id resolves to its worksheet part, the second sheet to sheet2.
        Assert.Equal("worksheets/sheet2.xml", rels[sheets[1].Attribute(r + "id")!.Value]);

        var rows = Part("xl/worksheets/sheet1.xml").Descendants(m + "row").ToList();
        // Finds a cell by its A1 reference and tags its value s: for an inline string or n: for a
        // numeric value.
        string Cell(int row, string at) => rows.Single(x => x.Attribute("r")!.Value == row.ToString()).Elements(m + "c").Single(c => c.Attribute("r")!.Value == at + row) is var c
            ? (c.Attribute("t")?.Value == "inlineStr" ? "s:" + c.Descendants(m + "t").Single().Value : "n:" + c.Element(m + "v")!.Value) : "";
        Assert.Equal("s:Month", Cell(1, "A"));
        // The header row uses style 1.
        Assert.Equal("1", rows[0].Elements(m + "c").First().Attribute("s")!.Value);
        Assert.Equal("n:1250.50", Cell(2, "B"));
        Assert.Equal("s:=cmd|' /C calc'!A0", Cell(2, "C"));     // text, never a formula
        // No cell anywhere in the sheet holds a formula element.
        Assert.Empty(rows.Descendants(m + "f"));
        Assert.Equal("n:-12", Cell(3, "B"));
        // 007 stays text so its leading zeros survive, and the comma-grouped amount is text as
        // well.
        Assert.Equal("s:007", Cell(4, "B"));
        Assert.Equal("s:Rs. 1,20,000.00", Cell(4, "C"));
        // Data fills rows 1 to 4 and row 5 is blank, so key figures start at row 6; the second
        // figure's detail lands in C8, and the note in row 10.
        Assert.Equal("s:Key figures", Cell(6, "A"));
        Assert.Equal("s:2 new", Cell(8, "C"));
        Assert.Equal("s:GST excluded.", Cell(10, "A"));
        // The section sheet's last cell is the numeric 4.
        Assert.Equal("4", Part("xl/worksheets/sheet2.xml").Descendants(m + "c").Last().Element(m + "v")!.Value);
        // Past column Z the letters run on to AA.
        var wide = new ReportTable("W", Enumerable.Range(0, 28).Select(i => "c" + i).ToList(), []);
        using var wz = new ZipArchive(new MemoryStream(ReportService.Xlsx(wide)));
        Assert.Equal("AB1", XDocument.Load(wz.GetEntry("xl/worksheets/sheet1.xml")!.Open()).Descendants(m + "c").Last().Attribute("r")!.Value);
    }

    [Fact]
    public void Catalogue_capabilities_periods_and_recipients()
    {
        Assert.Equal("reports.finance", ReportService.CapabilityFor(ReportService.Definition("revenue.mrr")!));
        Assert.Equal("reports.staff", ReportService.CapabilityFor(ReportService.Definition("support.agents")!));
        Assert.Equal("reports.partners", ReportService.CapabilityFor(ReportService.Definition("partners.performance")!));
        // Type lookup is case-sensitive.
        Assert.Null(ReportService.Definition("Revenue.MRR"));
        // Every catalogue type is unique.
        Assert.Equal(ReportService.Catalogue.Count, ReportService.Catalogue.Select(d => d.Type).Distinct().Count());
        Assert.False(ReportService.Definition("partners.concentration")!.UsesPeriod);
        Assert.True(ReportService.Definition("partners.liability")!.UsesPeriod);

        // PeriodFor is exercised without the constructor dependency, which is passed as null.
        var svc = new ReportService(null!);
        // Periods end on the day before today as given by Ist.FromUtc.
        var yesterday = DateOnly.FromDateTime(Ist.FromUtc(DateTime.UtcNow)).AddDays(-1);
        var p = svc.PeriodFor(new SavedReport { ParamsJson = """{"days":7,"product":3,"metric":"orders"}""" });
        // Seven days ending yesterday start six days earlier; product and metric pass through.
        Assert.Equal(new ReportParams(yesterday.AddDays(-6), yesterday, 3, "orders"), p);
        // Anything unreadable falls back to thirty days and no filters.
        foreach (var json in new[] { "not json", """{"days":5000,"product":"3","metric":7}""", """{"days":0}""" })
            Assert.Equal(new ReportParams(yesterday.AddDays(-29), yesterday), svc.PeriodFor(new SavedReport { ParamsJson = json }));

        // Recipients must be a JSON array of strings; a bare address or a JSON null gives an empty
        // list.
        Assert.Equal(["a@x.in", "b@x.in"], ReportService.Recipients(new SavedReport { RecipientsJson = """["a@x.in","b@x.in"]""" }));
        Assert.Empty(ReportService.Recipients(new SavedReport { RecipientsJson = "a@x.in" }));
        Assert.Empty(ReportService.Recipients(new SavedReport { RecipientsJson = "null" }));
    }
}
