/*
 * Renders an accounting batch either as a CSV of ledger lines or as a Tally import envelope. Both
 * formats walk the batch's vouchers and their entries in order, and both format dates and
 * two-decimal amounts in invariant culture. The CSV path escapes text cells. The XML path declares
 * every standard and party ledger before the vouchers that post to them, so an import meets each
 * ledger name before it is used.
 */
using System.Globalization;
using System.Text;

namespace Alnotra.Core.Data.Billing;

/// <summary>Voucher-basis render for the two delivery formats — Tally XML, single-entry CSV.</summary>
public sealed class AccountingExportService
{
	public static string Csv(AccountingBatch b)
	{
		// Writes one row per ledger entry and repeats the voucher's date, type, number, GSTIN and
		// narration on each row. A zero debit or credit leaves its cell empty, so a 500 debit
		// shows "500.00" and a blank credit.
		var sb = new StringBuilder("Date,Voucher type,Voucher number,Ledger,Debit,Credit,Party GSTIN,Narration\r\n");
		foreach (var v in b.Vouchers)
			foreach (var e in v.Entries)
				sb.Append(string.Join(',', v.Date.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture), Cell(v.Type), Cell(v.Number),
					Cell(e.Ledger), e.Debit == 0 ? "" : N(e.Debit), e.Credit == 0 ? "" : N(e.Credit), v.PartyGstin ?? "", Cell(v.Narration))).Append("\r\n");
		return sb.ToString();
	}

	public static string TallyXml(AccountingBatch b)
	{
		using var ms = new MemoryStream();
		// The writer is disposed at the end of this block, which flushes it into the stream before
		// the bytes are read below. The encoding writes no byte-order mark.
		using (var w = System.Xml.XmlWriter.Create(ms, new System.Xml.XmlWriterSettings
		{
			Indent = true,
			Encoding = new UTF8Encoding(false)
		}))
		{
			w.WriteStartElement("ENVELOPE");
			w.WriteStartElement("HEADER"); w.WriteElementString("TALLYREQUEST", "Import Data"); w.WriteEndElement();
			w.WriteStartElement("BODY"); w.WriteStartElement("IMPORTDATA");
			w.WriteStartElement("REQUESTDESC"); w.WriteElementString("REPORTNAME", "Vouchers");
			w.WriteStartElement("STATICVARIABLES"); w.WriteElementString("SVCURRENTCOMPANY", b.Company); w.WriteEndElement(); w.WriteEndElement();
			w.WriteStartElement("REQUESTDATA");

			var ln = b.Ledgers;
			// Each standard ledger is created under a fixed parent group, for example sales under
			// Sales Accounts and the GST ledgers under Duties & Taxes.
			foreach (var (name, group) in new[]
			{
				(ln.Sales, "Sales Accounts"), (ln.OutputCgst, "Duties & Taxes"), (ln.OutputSgst, "Duties & Taxes"),
				(ln.OutputIgst, "Duties & Taxes"), (ln.RoundOff, "Indirect Expenses"), (ln.Bank, "Bank Accounts"),
				(ln.TdsReceivable, "Current Assets"), (ln.CustomerCredits, "Current Liabilities"), (ln.GatewayCharges, "Indirect Expenses"),
				(ln.InputGst, "Duties & Taxes"), (ln.BadDebts, "Indirect Expenses"), (ln.PartnerCommission, "Indirect Expenses"), (ln.TdsPayable, "Duties & Taxes")
			})
				Ledger(w, name, group);
			// Party ledgers go under the batch's debtors group, with their GSTIN and state added
			// when present.
			foreach (var (name, gstin, state) in b.Parties)
				Ledger(w, name, ln.DebtorsGroup, gstin, state);

			foreach (var v in b.Vouchers)
			{
				w.WriteStartElement("TALLYMESSAGE");
				w.WriteStartElement("VOUCHER");
				w.WriteAttributeString("VCHTYPE", v.Type); w.WriteAttributeString("ACTION", "Create");
				w.WriteElementString("DATE", v.Date.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
				w.WriteElementString("VOUCHERTYPENAME", v.Type);
				w.WriteElementString("VOUCHERNUMBER", v.Number);
				w.WriteElementString("PARTYLEDGERNAME", v.Party);
				if (v.PartyGstin is not null) w.WriteElementString("PARTYGSTIN", v.PartyGstin);
				w.WriteElementString("NARRATION", v.Narration);
				foreach (var e in v.Entries)
				{
					w.WriteStartElement("ALLLEDGERENTRIES.LIST");
					w.WriteElementString("LEDGERNAME", e.Ledger);
					// An entry counts as a debit when its debit is non-zero. A debit is written
					// negative with ISDEEMEDPOSITIVE Yes, so a 1180 debit gives AMOUNT -1180.00
					// and a 1000 credit gives 1000.00.
					var debit = e.Debit != 0;
					w.WriteElementString("ISDEEMEDPOSITIVE", debit ? "Yes" : "No");
					w.WriteElementString("AMOUNT", debit ? N(-e.Debit) : N(e.Credit));
					w.WriteEndElement();
				}
				w.WriteEndElement();
				w.WriteEndElement();
			}
			// Closes REQUESTDATA, IMPORTDATA, BODY and ENVELOPE.
			w.WriteEndElement(); w.WriteEndElement(); w.WriteEndElement(); w.WriteEndElement();
		}
		return Encoding.UTF8.GetString(ms.ToArray());
	}

	private static void Ledger(System.Xml.XmlWriter w, string name, string parent, string? gstin = null, string? state = null)
	{
		w.WriteStartElement("TALLYMESSAGE"); w.WriteStartElement("LEDGER");
		w.WriteAttributeString("NAME", name); w.WriteAttributeString("ACTION", "Create");
		w.WriteElementString("NAME", name); w.WriteElementString("PARENT", parent);
		if (gstin is not null) { w.WriteElementString("GSTREGISTRATIONTYPE", "Regular"); w.WriteElementString("PARTYGSTIN", gstin); }
		if (state is not null) w.WriteElementString("LEDSTATENAME", state);
		w.WriteEndElement(); w.WriteEndElement();
	}

	/// <summary>
	/// Uses two fixed decimals with a dot and no grouping, so 1234.5 becomes "1234.50".
	/// </summary>
	private static string N(decimal v) => v.ToString("0.00", CultureInfo.InvariantCulture);

	private static string Cell(string s)
	{
		// A cell that starts with = + - @, tab or carriage return gets an apostrophe so spreadsheets read it as text:
		// "-5" becomes "'-5".
		if (s.Length > 0 && "=+-@\t\r".Contains(s[0], StringComparison.Ordinal)) s = "'" + s;
		// A cell holding a comma, quote or line break is wrapped in quotes with inner quotes
		// doubled, so a"b,c becomes "a""b,c".
		return s.IndexOfAny([',', '"', '\n', '\r']) < 0 ? s : "\"" + s.Replace("\"", "\"\"", StringComparison.Ordinal) + "\"";
	}
}
