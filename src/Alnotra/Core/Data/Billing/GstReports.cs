/*
 * Builds the CSV text for GSTR-1 and for the sales register from report records, and passes GSTR-1
 * and GSTR-3B requests for a date range to the ops gateway. The GSTR-1 CSV is a single text made
 * of titled sections, each after a blank line and with its own header row. The exports section
 * appears only when that list has entries. Every cell goes through the same escaping, with
 * two-decimal amounts and day-month-year dates.
 */
using System.Globalization;
using System.Text;
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Data;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Billing;

public static class GstReports
{
	private static readonly InvoiceStatus[] Issued = [InvoiceStatus.Issued, InvoiceStatus.PartiallyPaid, InvoiceStatus.Overdue];
	/// <summary>
	/// Only the from and to dates are sent, under the operation name, to the gateway call that
	/// produces the report.
	/// </summary>
	public static System.Threading.Tasks.Task<Gstr1> Gstr1Async(object db, System.DateOnly from, System.DateOnly to, System.Threading.CancellationToken ct) => Alnotra.Ops.Contracts.OpsGateway.Current.CallAsync<Gstr1>("GstReports.Gstr1Async", false, [from, to], ct);
	public static System.Threading.Tasks.Task<Gstr3b> Gstr3bAsync(object db, System.DateOnly from, System.DateOnly to, System.Threading.CancellationToken ct) => Alnotra.Ops.Contracts.OpsGateway.Current.CallAsync<Gstr3b>("GstReports.Gstr3bAsync", false, [from, to], ct);

	public static string Gstr1Csv(Gstr1 r)
	{
		var sb = new StringBuilder();
		// B2B — one row per invoice, rate split into its three cells the way the portal does.
		sb.Append("B2B\r\nInvoice number,Invoice date,Buyer GSTIN,Buyer,Place of supply,Rate %,Taxable value,IGST,CGST,SGST,Invoice value\r\n");
		foreach (var b in r.B2b)
			Row(sb, b.InvoiceNumber, D(b.InvoiceDate), b.BuyerGstin, b.BuyerName, b.PlaceOfSupply,
				N(b.Rate), N(b.Taxable), N(b.Igst), N(b.Cgst), N(b.Sgst), N(b.Total));

		sb.Append("\r\nB2C (by place of supply and rate)\r\nPlace of supply,Rate %,Invoices,Taxable value,IGST,CGST,SGST\r\n");
		// Each B2C row covers one place of supply and rate, so its invoice count is written as a
		// plain integer.
		foreach (var b in r.B2c)
			Row(sb, b.PlaceOfSupply, N(b.Rate), b.Invoices.ToString(System.Globalization.CultureInfo.InvariantCulture),
				N(b.Taxable), N(b.Igst), N(b.Cgst), N(b.Sgst));

		sb.Append("\r\nCredit notes\r\nNote number,Note date,Invoice number,Buyer GSTIN,Buyer,Reason,Taxable value,IGST,CGST,SGST,Note value\r\n");
		foreach (var c in r.CreditNotes)
			Row(sb, c.Number, D(c.NoteDate), c.InvoiceNumber, c.BuyerGstin ?? "", c.BuyerName, c.Reason,
				N(c.Taxable), N(c.Igst), N(c.Cgst), N(c.Sgst), N(c.Total));

		// Exports (6A) — zero-rated, with no registered buyer to file against.
		if (r.Exports is { Count: > 0 } exports)
		{
			sb.Append("\r\nExports (6A)\r\nInvoice number,Invoice date,Buyer,Export type,Currency,Foreign value,Rate %,Taxable value,IGST,Invoice value\r\n");
			foreach (var e in exports)
				Row(sb, e.InvoiceNumber, D(e.InvoiceDate), e.BuyerName, e.ExportType, e.Currency,
					e.ForeignValue is { } f ? N(f) : "", N(e.Rate), N(e.Taxable), N(e.Igst), N(e.Total));
		}

		sb.Append("\r\nSAC summary\r\nSAC,Quantity,Taxable value,IGST,CGST,SGST\r\n");
		// Quantity keeps up to three decimals and drops trailing zeros, so 2.5 becomes "2.5" and 3
		// becomes "3".
		foreach (var s in r.Sac)
			Row(sb, s.Sac, s.Quantity.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture),
				N(s.Taxable), N(s.Igst), N(s.Cgst), N(s.Sgst));
		return sb.ToString();
	}

	public static string SalesRegisterCsv(System.Collections.Generic.IReadOnlyList<SalesRegisterRow> rows)
	{
		var sb = new StringBuilder("Date,Document,Number,Buyer,Buyer GSTIN,Place of supply,Taxable value,IGST,CGST,SGST,Total\r\n");
		foreach (var r in rows)
			Row(sb, D(r.Date), r.Document, r.Number, r.BuyerName, r.BuyerGstin ?? "", r.PlaceOfSupply,
				N(r.Taxable), N(r.Igst), N(r.Cgst), N(r.Sgst), N(r.Total));
		return sb.ToString();
	}

	/// <summary>
	/// Escapes every cell, joins the cells with commas and ends the row with CRLF, matching the
	/// header lines.
	/// </summary>
	private static void Row(StringBuilder sb, params string[] cells) =>
		sb.Append(string.Join(',', cells.Select(Cell))).Append("\r\n");

	private static string Cell(string s)
	{
		// Unlike the accounting export, a leading '-' is left alone on a number here, so a negative
		// amount such as -12.50 stays a number.
		if (s.Length > 0 && ("=+@\t\r".Contains(s[0], StringComparison.Ordinal)
			|| s[0] == '-' && !decimal.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out _))) s = "'" + s;
		// For example, "-12.50" parses as a number and is kept as it is, while "-fee" gets an
		// apostrophe in front. After that, a cell with a comma, quote or line break is quoted with
		// inner quotes doubled.
		return s.IndexOfAny([',', '"', '\n', '\r']) < 0 ? s : "\"" + s.Replace("\"", "\"\"", StringComparison.Ordinal) + "\"";
	}

	private static string N(decimal v) => v.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
	/// <summary>
	/// Two-digit day and month with a four-digit year, in invariant culture so the separators stay
	/// fixed.
	/// </summary>
	private static string D(DateOnly d) => d.ToString("dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture);
}
