/*
 * Checks the text and XML produced for GST returns and accounting exports from fixed row records.
 * Gstr1Csv stacks titled sections separated by blank lines and writes amounts to two places. It
 * quotes cells holding commas or quotes and prefixes formula-like text with an apostrophe. The
 * accounting test renders one batch twice: as CSV journal rows, and as an XML import whose
 * vouchers each net to zero.
 */
using System.Xml.Linq;
using Alnotra.Core.Data.Billing;

namespace Alnotra.Tests.Data;

public class GstAndAccountingTests
{
    /// <summary>
    /// Every row uses this day, so each date cell renders as the same day-month-year text.
    /// </summary>
    private static readonly DateOnly Day = new(2026, 5, 4);

    /// <summary>
    /// A return with one row per section; the credit note has a null GSTIN and a formula-like name
    /// to exercise blank and guarded cells, and the exports list is optional.
    /// </summary>
    private static Gstr1 Return(IReadOnlyList<ExportRow>? exports) => new(
        new DateOnly(2026, 5, 1), new DateOnly(2026, 5, 31),
        [new B2bRow("INV-1", Day, "07AAACS1234A1Z1", "Sharma, Sons & Co", "07-Delhi", 18m, 1000m, 180m, 0m, 0m, 1180m)],
        [new B2cRow("29-Karnataka", 18m, 3, 500m, 0m, 45m, 45m)],
        [new CreditNoteRow("CN-1", Day, "INV-1", null!, "=HYPERLINK(\"x\")", "Rate \"fix\"", 100m, 18m, 0m, 0m, 118m)],
        [new SacRow("998314", 4.5m, 1500m, 180m, 45m, 45m)],
        exports);

    [Fact]
    public void Gstr1_csv_stacks_its_sections_and_keeps_cells_safe()
    {
        var csv = GstReports.Gstr1Csv(Return(null));
        // Sections are split by CRLF: lines[0] is a section title, lines[1] its header and
        // lines[3] the blank separator before the next section.
        var lines = csv.Split("\r\n");
        Assert.Equal("B2B", lines[0]);
        Assert.Equal("INV-1,04-05-2026,07AAACS1234A1Z1,\"Sharma, Sons & Co\",07-Delhi,18.00,1000.00,180.00,0.00,0.00,1180.00", lines[2]);
        Assert.Equal("", lines[3]);
        // The B2C row sits at index 6, after the blank line, its title and its header.
        Assert.Equal("29-Karnataka,18.00,3,500.00,0.00,45.00,45.00", lines[6]);
        // A formula-looking name gets an apostrophe inside its quotes; a missing GSTIN is blank.
        Assert.Contains("CN-1,04-05-2026,INV-1,,\"'=HYPERLINK(\"\"x\"\")\",\"Rate \"\"fix\"\"\",100.00,18.00,0.00,0.00,118.00", csv);
        // SAC quantity keeps its own precision rather than two places.
        Assert.Contains("\r\nSAC summary\r\nSAC,Quantity,Taxable value,IGST,CGST,SGST\r\n998314,4.5,1500.00,180.00,45.00,45.00\r\n", csv);
        // A null export list drops the whole exports section.
        Assert.DoesNotContain("Exports (6A)", csv);

        var withExports = GstReports.Gstr1Csv(Return([new ExportRow("EXP-1", Day, "Acme Inc", "WOPAY", "USD", null, 0m, 200m, 0m, 200m)]));
        // A missing foreign value renders as an empty cell.
        Assert.Contains("Exports (6A)\r\nInvoice number,Invoice date,Buyer,Export type,Currency,Foreign value,Rate %,Taxable value,IGST,Invoice value\r\nEXP-1,04-05-2026,Acme Inc,WOPAY,USD,,0.00,200.00,0.00,200.00\r\n", withExports);
        // TotalTaxable adds the B2B, B2C and export taxable values and subtracts credit notes:
        // 1000 + 500 + 200 - 100 = 1600.
        Assert.Equal(1000m + 500m + 200m - 100m, Return([new ExportRow("EXP-1", Day, "A", "WOPAY", "USD", 2.5m, 0m, 200m, 0m, 200m)]).TotalTaxable);

        // Unlike the accounting export, a negative amount stays a number in the register; a name starting with a minus does not.
        var register = GstReports.SalesRegisterCsv([new SalesRegisterRow(Day, "Credit note", "CN-1", "-home", null!, "07", -100m, -18m, 0m, 0m, -118m)]);
        // A null GSTIN renders as an empty cell here too.
        Assert.Equal("Date,Document,Number,Buyer,Buyer GSTIN,Place of supply,Taxable value,IGST,CGST,SGST,Total\r\n04-05-2026,Credit note,CN-1,'-home,,07,-100.00,-18.00,0.00,0.00,-118.00\r\n", register);

        var line = new Gstr3bLine("3.1(a)", "Taxable", 1000m, 100m, 40m, 40m);
        var zero = new Gstr3bLine("3.1(b)", "Zero-Rated", 300m, 30m, 0m, 0m);
        // The three lines built with IGST 999 do not reach the totals: IGST comes from the first
        // two lines only, 100 + 30 = 130.
        var r3b = new Gstr3b(Day, Day, line, zero, zero with { Igst = 999m }, zero with { Igst = 999m }, zero with { Igst = 999m }, [], 4, 1);
        Assert.Equal((130m, 40m, 40m), (r3b.Igst, r3b.Cgst, r3b.Sgst));
        // A line's Tax sums its three tax columns: 100 + 40 + 40 = 180.
        Assert.Equal(180m, line.Tax);
    }

    /// <summary>
    /// A batch with a sales voucher and a receipt whose number starts with a minus, plus two
    /// parties, one without a GSTIN.
    /// </summary>
    private static AccountingBatch Batch() => new(
        Day, Day, "Alnotra Labs",
        new LedgerNames("Sales", "Output CGST", "Output SGST", "Output IGST", "Round Off", "HDFC Bank", "TDS Receivable", "Customer Credits", "Sundry Debtors"),
        [new Voucher(Day, "Sales", "INV-1", "Sharma Traders", "07AAACS1234A1Z1", "Invoice, May",
            [new JournalEntry("Sharma Traders", 118m, 0m), new JournalEntry("Sales", 0m, 100m), new JournalEntry("Output IGST", 0m, 18m)]),
         new Voucher(Day, "Receipt", "-R1", "Sharma Traders", null, "Paid", [new JournalEntry("HDFC Bank", 118m, 0m), new JournalEntry("Sharma Traders", 0m, 118m)])],
        [("Sharma Traders", "07AAACS1234A1Z1", "Delhi"), ("Walk-in", null, "Karnataka")]);

    [Fact]
    public void Accounting_pack_renders_csv_rows_and_a_balanced_tally_import()
    {
        // One CSV row per journal entry: five entries plus the header, and the empty string after
        // the final CRLF, give seven.
        var csv = AccountingExportService.Csv(Batch()).Split("\r\n");
        Assert.Equal("Date,Voucher type,Voucher number,Ledger,Debit,Credit,Party GSTIN,Narration", csv[0]);
        // Debits fill the Debit column and leave Credit empty; the voucher's GSTIN and narration
        // repeat on every row.
        Assert.Equal("04-05-2026,Sales,INV-1,Sharma Traders,118.00,,07AAACS1234A1Z1,\"Invoice, May\"", csv[1]);
        Assert.Equal("04-05-2026,Sales,INV-1,Sales,,100.00,07AAACS1234A1Z1,\"Invoice, May\"", csv[2]);
        // A leading '-' is guarded here, unlike the GST register.
        Assert.Equal("04-05-2026,Receipt,'-R1,HDFC Bank,118.00,,,Paid", csv[4]);
        Assert.Equal(7, csv.Length);

        var xml = AccountingExportService.TallyXml(Batch());
        // The XML string must hold no byte-order-mark character.
        Assert.DoesNotContain('\uFEFF', xml);
        var doc = XDocument.Parse(xml);
        Assert.Equal("Alnotra Labs", doc.Descendants("SVCURRENTCOMPANY").Single().Value);
        var ledgers = doc.Descendants("LEDGER").ToList();
        // Two of the fifteen ledgers are the parties; the other thirteen do not come from the
        // party list.
        Assert.Equal(13 + 2, ledgers.Count);
        var party = ledgers.Single(l => (string)l.Attribute("NAME")! == "Sharma Traders");
        // Party ledgers sit under the batch's debtor group and carry GSTIN and state; a party
        // without a GSTIN gets no PARTYGSTIN element.
        Assert.Equal(("Sundry Debtors", "07AAACS1234A1Z1", "Delhi"), (party.Element("PARENT")!.Value, party.Element("PARTYGSTIN")!.Value, party.Element("LEDSTATENAME")!.Value));
        Assert.Null(ledgers.Single(l => (string)l.Attribute("NAME")! == "Walk-in").Element("PARTYGSTIN"));
        Assert.Equal("Duties & Taxes", ledgers.Single(l => (string)l.Attribute("NAME")! == "TDS Payable - 194H").Element("PARENT")!.Value);

        var vouchers = doc.Descendants("VOUCHER").ToList();
        Assert.Equal(["Sales", "Receipt"], vouchers.Select(v => (string)v.Attribute("VCHTYPE")!));
        // Voucher dates are written as yyyyMMdd.
        Assert.Equal("20260504", vouchers[0].Element("DATE")!.Value);
        Assert.Null(vouchers[1].Element("PARTYGSTIN"));
        foreach (var v in vouchers)
        {
            var entries = v.Elements("ALLLEDGERENTRIES.LIST").ToList();
            // Debits go negative and deemed positive; each voucher nets to zero.
            Assert.Equal(0m, entries.Sum(e => decimal.Parse(e.Element("AMOUNT")!.Value, System.Globalization.CultureInfo.InvariantCulture)));
            Assert.All(entries, e => Assert.Equal(e.Element("AMOUNT")!.Value.StartsWith('-') ? "Yes" : "No", e.Element("ISDEEMEDPOSITIVE")!.Value));
        }
        // The sales voucher's first entry, a debit of 118, is written as -118.00.
        Assert.Equal("-118.00", vouchers[0].Elements("ALLLEDGERENTRIES.LIST").First().Element("AMOUNT")!.Value);
    }
}
