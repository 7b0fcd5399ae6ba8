/*
 * Handles tax deducted at source on partner commission. The instance methods send each operation
 * to an ops gateway by qualified name and a positional argument array, with a flag that is true
 * for adding, allocating, deleting, saving, unallocating and uploading, and false for the three
 * lookups. The static helpers work on Indian financial-year quarters, which start in April: they
 * place a date in its quarter, give a quarter's date range and its statement due date, and render
 * a Form 16A information statement as a PDF. That PDF reuses the invoice layout, putting the
 * deductor in the supplier fields and the partner in the buyer fields.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Alnotra.Core.Common.Results;
using Alnotra.Core.Data.Billing;
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Partners;

/// <summary>Form 16A: the quarterly certificate of tax deducted under section 194H.</summary>
public sealed class PartnerTdsService
{
    /// <summary>194H is tax on commission: this is the one section that applies.</summary>
    public const string Section = "194H";
    /// <summary>What a challan carries.</summary>
    public const string SectionCode = "94H";

    private readonly IOpsGateway _gw;
    public PartnerTdsService(IOpsGateway gw) { _gw = gw; }

    /// <summary>
    /// The gateway matches the method by this string and reads the array by position, so a renamed
    /// method or a reordered argument list must change both.
    /// </summary>
    public Task<Result<TdsChallan>> AddChallanAsync(ChallanInput i, Guid by, CancellationToken ct = default) => _gw.CallAsync<Result<TdsChallan>>("PartnerTdsService.AddChallanAsync", true, new object[] { i }, ct);
    public Task<Result<int>> AllocateAsync(Guid challanId, System.Collections.Generic.IReadOnlyCollection<Guid> payoutIds, Guid by, CancellationToken ct = default) => _gw.CallAsync<Result<int>>("PartnerTdsService.AllocateAsync", true, new object[] { challanId, payoutIds }, ct);
    public Task<TdsDeductor> DeductorAsync(CancellationToken ct = default) => _gw.CallAsync<TdsDeductor>("PartnerTdsService.DeductorAsync", false, Array.Empty<object>(), ct);
    public Task<Result> DeleteChallanAsync(Guid id, CancellationToken ct = default) => _gw.CallAsync<Result>("PartnerTdsService.DeleteChallanAsync", true, new object[] { id }, ct);
    public Task<System.Collections.Generic.IReadOnlyList<PartnerTdsQuarter>> PartnerQuartersAsync(Guid partnerId, CancellationToken ct = default) => _gw.CallAsync<System.Collections.Generic.IReadOnlyList<PartnerTdsQuarter>>("PartnerTdsService.PartnerQuartersAsync", false, new object[] { partnerId }, ct);
    public Task<TdsQuarter> QuarterAsync(short fy, byte quarter, CancellationToken ct = default) => _gw.CallAsync<TdsQuarter>("PartnerTdsService.QuarterAsync", false, new object[] { fy, quarter }, ct);
    public Task<Result> SaveDeductorAsync(TdsDeductor d, Guid by, CancellationToken ct = default) => _gw.CallAsync<Result>("PartnerTdsService.SaveDeductorAsync", true, new object[] { d }, ct);
    public Task<Result> UnallocateAsync(Guid payoutId, Guid by, CancellationToken ct = default) => _gw.CallAsync<Result>("PartnerTdsService.UnallocateAsync", true, new object[] { payoutId }, ct);
    public Task<Result<PartnerTdsCertificate>> UploadCertificateAsync(Guid partnerId, short fy, byte quarter, Guid fileId, string number, Guid by, CancellationToken ct = default) =>
        _gw.CallAsync<Result<PartnerTdsCertificate>>("PartnerTdsService.UploadCertificateAsync", true, new object[] { partnerId, fy, quarter, fileId, number }, ct);

    /// <summary>The quarter a date falls in, as, say, (2026, 2): Q4 began on 1 January, so a
    /// March date belongs to the financial year that began the year before.</summary>
    public static (short FinancialYear, byte Quarter) QuarterOf(DateOnly d)
    {
        // April to December stay in the calendar year, and January to March belong to the year
        // before: 15 Mar 2026 gives (2025, 4) and 10 May 2026 gives (2026, 1).
        short fy = (short)(d.Month >= 4 ? d.Year : d.Year - 1);
        byte q = d.Month is 4 or 5 or 6 ? (byte)1 : d.Month is 7 or 8 or 9 ? (byte)2 : d.Month is 10 or 11 or 12 ? (byte)3 : (byte)4;
        return (fy, q);
    }
    public static (DateOnly From, DateOnly To) Range(short fy, byte quarter)
    {
        // Any quarter other than 1, 2 or 3, including 0 or 5, falls through to Q4, which starts in
        // January of fy + 1.
        DateOnly from = quarter switch { 1 => new DateOnly(fy, 4, 1), 2 => new DateOnly(fy, 7, 1), 3 => new DateOnly(fy, 10, 1), _ => new DateOnly(fy + 1, 1, 1) };
        // The end is one day before three months on, so Q3 of 2025 runs from 1 Oct 2025 to 31 Dec
        // 2025 without hard-coding month lengths.
        return (from, from.AddMonths(3).AddDays(-1));
    }
    /// <summary>When the quarter's statement is due: 31 July, 31 October, 31 January, 31 May.</summary>
    public static DateOnly DueOn(short fy, byte quarter) => quarter switch
    {
        1 => new DateOnly(fy, 7, 31), 2 => new DateOnly(fy, 10, 31), 3 => new DateOnly(fy + 1, 1, 31), _ => new DateOnly(fy + 1, 5, 31),
    };

    /// <summary>Form 16A itself, for one partner's quarter: deductee, deductor, each instalment's
    /// challan, who holds the certificate.</summary>
    public static byte[] Form16APdf(Form16A f)
    {
        // Each deduction becomes one row, and the rate is printed with invariant "0.##": 5 shows
        // as "5" and 3.75 shows as "3.75".
        var lines = f.Lines.Select(l => new PdfLine(
            $"Paid {D(l.Deductee.PaidOn)} · TDS {InvoicePdf.Money(l.Deductee.Tds)} · " + (l.Challan is not null ? $"challan BSR {l.Challan.BsrCode}, {D(l.Challan.DepositedOn)}, no. {l.Challan.ChallanSerial}" : "deposit not yet recorded"),
            Section, "", l.Deductee.Rate.ToString("0.##", CultureInfo.InvariantCulture) + " %", InvoicePdf.Money(l.Deductee.Amount))).ToList();
        // A quarter with no deductions still renders one explanatory row with a zero amount, so
        // the document always has a line.
        if (lines.Count == 0) lines.Add(new PdfLine("No tax was deducted from this partner in the quarter.", Section, "", "", InvoicePdf.Money(0)));

        var dd = f.Deductor;
        // The GSTIN slots carry the TAN and the PAN instead. "Tax deposited" adds up only rows
        // that have a challan, so it can be lower than "Tax deducted". The year label uses (fy +
        // 1) % 100, so 2025 shows as "2025-26".
        return InvoicePdf.Render(new InvoiceDocument(
            Title: "FORM 16A (FOR INFORMATION)", Number: f.Number, Date: D(f.To),
            Due: null,
            SupplierName: string.IsNullOrEmpty(dd.Name) ? "Deductor" : dd.Name, SupplierGstin: string.IsNullOrEmpty(dd.Tan) ? "-" : "TAN " + dd.Tan,
            SupplierAddress: string.Join(", ", new[] { dd.Address, dd.City, dd.Pin }.Where(x => !string.IsNullOrWhiteSpace(x))),
            BuyerName: f.Partner + " (" + f.PartnerCode + ")", BuyerAddress: "", PlaceOfSupply: "", BankDetails: null,
            BuyerGstin: f.Pan is null ? "PAN not on file (PANNOTAVBL): TDS at the higher rate, s.206AA" : "PAN " + f.Pan,
            Reference: "Section 194H · commission",
            Lines: lines,
            Totals: new (string, string)[] { ("Amount paid / credited", InvoicePdf.Money(f.Amount)), ("Tax deducted", InvoicePdf.Money(f.Tds)),
                ("Tax deposited", InvoicePdf.Money(f.Lines.Where(l => l.Challan is not null).Sum(l => l.Deductee.Tds))) },
            AmountInWords: InvoiceService.AmountInWords(f.Tds),
            Notes: $"Financial year {f.FinancialYear}-{(f.FinancialYear + 1) % 100:00}, quarter {f.Quarter} ({D(f.From)} to {D(f.To)}) · deductor PAN {(string.IsNullOrEmpty(dd.Pan) ? "-" : dd.Pan)}",
            Declaration: "FOR INFORMATION ONLY: this statement is not a TDS certificate. The certificate in Form 16A is issued through TRACES" + (f.TracesIssued ? " and is available in your partner area." : " and will be available in your partner area once issued.")));
    }

    private static string[] SplitAddress(string address, int parts)
    {
        // A null address becomes empty, carets become spaces, and the text is split on commas with
        // the pieces trimmed and empty pieces dropped.
        var bits = (address ?? "").Replace('^', ' ').Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).ToList();
        var lines = new string[parts];
        for (int i = 0; i < parts; i++) lines[i] = "";
        // Pieces fill the rows in order, one to a row, and every piece beyond the last row is
        // appended to that row. Each row is upper-cased and cut to 25 characters after every join.
        // With parts 3, "12 Main Rd, Sector 5, Pune, MH" gives "12 MAIN RD", "SECTOR 5" and "PUNE,
        // MH".
        for (int i = 0; i < bits.Count; i++) { int row = Math.Min(i, parts - 1); string v = bits[i].ToUpperInvariant(); string joined = lines[row].Length == 0 ? v : lines[row] + ", " + v; lines[row] = joined.Length > 25 ? joined[..25] : joined; }
        return lines;
    }
    private static string Cell(string s)
    {
        if (s.Length > 0 && "=+@-\t\r".Contains(s[0])) s = "'" + s;                        // a deductee name is anyone's: no formula injection
        // A value is wrapped in quotes only if it holds a comma, a quote, a CR or an LF, and inner
        // quotes are doubled: a"b,c becomes "a""b,c".
        return s.IndexOfAny(new[] { ',', '"', '\n', '\r' }) < 0 ? s : "\"" + s.Replace("\"", "\"\"") + "\"";
    }
    /// <summary>
    /// Dates use invariant culture, so 5 March 2026 prints as "05 Mar 2026" whatever the server
    /// locale.
    /// </summary>
    internal static string D(DateOnly d) => d.ToString("dd MMM yyyy", CultureInfo.InvariantCulture);
}
