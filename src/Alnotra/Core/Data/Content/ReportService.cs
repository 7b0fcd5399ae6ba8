using System.Globalization;
using System.Text;
using System.Text.Json;

using Alnotra.Core.Common.Results;
using Alnotra.Core.Common.Time;
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Content
{
    /// <summary>The report catalogue, run through the gateway with parameters, exportable to CSV and XLSX
    /// and rendered as mail text.</summary>
    public sealed class ReportService(IOpsGateway gw)
    {
        /// <summary>
        /// Only Recipients uses these web defaults.
        /// </summary>
        private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

        /// <summary>The catalogue entries the caller may run.</summary>
        public Task<IReadOnlyList<ReportDefinition>> AllowedAsync(string role, CancellationToken ct = default)
            => gw.CallAsync<IReadOnlyList<ReportDefinition>>("ReportService." + nameof(AllowedAsync), false, [], ct);

        /// <summary>
        /// Types are matched exactly. If two spliced catalogues share a type, the earlier entry in
        /// Catalogue wins. An unknown type gives null.
        /// </summary>
        public static ReportDefinition? Definition(string type) => Catalogue.FirstOrDefault(c => c.Type == type);

        /// <summary>The capability a catalogue entry needs to run, named on the report itself where one
        /// is named and derived from its group where one is not, so a group never leaves a report bare.</summary>
        public static string CapabilityFor(ReportDefinition d) => d.Capability ?? d.Group switch
        {
            "Revenue" or "Retention" or "Plans" => "reports.finance",
            "Growth" => "reports.growth",
            "Usage" => "reports.usage",
            "Partners" => "reports.partners",
            "Staff" => "reports.staff",
            _ => "reports.support",
        };

        public Task<Result> DeleteAsync(int id, Guid ownerUserId, CancellationToken ct = default)
            => gw.CallAsync<Result>("ReportService." + nameof(DeleteAsync), true, [id], ct);

        public Task MarkRunAsync(int id, CancellationToken ct = default)
            => gw.RunAsync("ReportService." + nameof(MarkRunAsync), true, [id], ct);

        /// <summary>A saved report's stored period expressed as a UTC window, for the daily delivery.
        /// The stored params are the parameter form's IST dates and the product, parsed leniently: a
        /// report that predates a field still yields the 30 day window, never a failed delivery.</summary>
        public ReportParams PeriodFor(SavedReport r)
        {
            // These defaults hold whenever a field is absent, has the wrong JSON kind, or the
            // whole text is not JSON.
            int days = 30;
            short? product = null;
            string? metric = null;

            try
            {
                using var j = JsonDocument.Parse(r.ParamsJson);

                // Bounded: a hand edited saved report with a huge day count would build an enormous
                // date list, and the delivery job would throw while sending it.
                if (j.RootElement.TryGetProperty("days", out var d) && d.ValueKind == JsonValueKind.Number && d.TryGetInt32(out var dd) && dd > 0 && dd <= 1100)
                    days = dd;

                // The product is taken only from a JSON number that fits in a short. A quoted "3"
                // or an out-of-range value leaves no product filter.
                if (j.RootElement.TryGetProperty("product", out var p) && p.ValueKind == JsonValueKind.Number && p.TryGetInt16(out var pp))
                    product = pp;

                // A metric is read only from a JSON string. Any other kind leaves it null.
                if (j.RootElement.TryGetProperty("metric", out var m) && m.ValueKind == JsonValueKind.String)
                    metric = m.GetString();
            }
            catch (JsonException)
            { /* the defaults stand */ }

            // The window ends on yesterday's IST date, the last whole day, and spans days dates
            // inclusive. Start is end minus (days − 1), so 30 gives yesterday and the 29 days
            // before it.
            var end = DateOnly.FromDateTime(Ist.FromUtc(DateTime.UtcNow)).AddDays(-1);
            return new ReportParams(end.AddDays(1 - days), end, product, metric);
        }

        /// <summary>Products for the product filter, read through the gateway.</summary>
        public Task<IReadOnlyList<(short Id, string Name)>> ProductsAsync(CancellationToken ct = default)
            => gw.CallAsync<IReadOnlyList<(short, string)>>("ReportService." + nameof(ProductsAsync), false, [], ct);

        /// <summary>Run a report, a headline plus a table. Result carried end to end.</summary>
        public Task<Result<ReportTable>> RunAsync(string type, ReportParams p, CancellationToken ct = default)
            => gw.CallAsync<Result<ReportTable>>("ReportService." + nameof(RunAsync), true, [type, p], ct);

        /// <summary>
        /// The schedule comes after the token, so a caller setting it either names it or passes ct
        /// first.
        /// </summary>
        public Task<Result<SavedReport>> SaveAsync(Guid ownerUserId, string name, string type, ReportParams p,
            string recipients, CancellationToken ct = default, string? schedule = null)
            => gw.CallAsync<Result<SavedReport>>("ReportService." + nameof(SaveAsync), true, [name, type, p, recipients, schedule], ct);

        public Task<IReadOnlyList<SavedReport>> SavedAsync(Guid ownerUserId, CancellationToken ct = default)
            => gw.CallAsync<IReadOnlyList<SavedReport>>("ReportService." + nameof(SavedAsync), true, [], ct);

        public Task<Result<SavedReport>> SetActiveAsync(int id, Guid ownerUserId, bool active, CancellationToken ct = default)
            => gw.CallAsync<Result<SavedReport>>("ReportService." + nameof(SetActiveAsync), true, [id, active], ct);

        /// <summary>
        /// Order here is the catalogue order. Definition searches it front to back, so the spliced
        /// lists rank after the six entries above.
        /// </summary>
        public static readonly IReadOnlyList<ReportDefinition> Catalogue =
        [
            new("revenue.mrr", "Revenue", "MRR by product", "Monthly equivalent of current paying subscriptions, by product and plan: share of MRR and average revenue per account.", false, true),
            new("revenue.collections", "Revenue", "Collections by month", "Payments received (captured), by IST month.", true, true),
            new("revenue.ageing", "Revenue", "Receivables ageing", "Unpaid issued invoices by days past due, today.", false, true),
            new("growth.signups", "Growth", "Sign-ups and trial conversion", "Organisations and workspaces created per month, how many are now paying, partner or direct, the plan chosen, time to first business activity and partner cost per acquisition.", true, true),
            new("growth.sources", "Growth", "Sign-ups by source, partner and city", "Where the organisations created in the period came from.", true, true),
            new("support.sla", "Support", "Tickets, SLA and CSAT", "Cases raised in the period by type: resolved, SLA breached, median first response, average rating.", true, true),
            .. ChannelReports.Definitions,
            .. BusinessReportService.Catalogue,
            .. OpsReports.Definitions,
            .. ProductReports.Definitions,
        ];

        /// <summary>The CSV form, in the sheet's output order, with a labelled section per extra table. A CSV
        /// cell is prefixed with an apostrophe when it begins with <c>= + - @</c>, tab or carriage return (a
        /// negative number aside) so it cannot act as a spreadsheet formula.</summary>
        public static string Csv(ReportTable t)
        {
            var sb = new StringBuilder();
            // Rows end in CRLF. The header row is written first and every cell goes through Cell.
            sb.Append(string.Join(',', t.Columns.Select(Cell))).Append("\r\n");
            foreach (var row in t.Rows) sb.Append(string.Join(',', row.Select(Cell))).Append("\r\n");

            // The key-figures block appears only when there are KPIs. Each KPI row has two cells,
            // or three when Sub is set.
            if (t.Kpis.Count > 0)
            {
                sb.Append("\r\n").Append(Cell("Key figures")).Append("\r\n");
                foreach (var k in t.Kpis) sb.Append(Cell(k.Label)).Append(',').Append(Cell(k.Value)).Append(k.Sub is null ? "" : "," + Cell(k.Sub)).Append("\r\n");
            }

            // Each section brings its own header row, so its column count can differ from the main
            // table's. A blank line separates blocks.
            foreach (var s in t.Sections)
            {
                sb.Append("\r\n").Append(Cell(s.Title)).Append("\r\n");
                sb.Append(string.Join(',', s.Columns.Select(Cell))).Append("\r\n");
                foreach (var row in s.Rows) sb.Append(string.Join(',', row.Select(Cell))).Append("\r\n");
            }

            return sb.ToString();
        }
        /// <summary>The spreadsheet form of the same table, written to OOXML.</summary>
        public static byte[] Xlsx(ReportTable t) => XlsxWriter.Write(t);

        /// <summary>The recipient email addresses a saved report carries; a recipients value that does not
        /// parse yields none rather than failing the delivery.</summary>
        public static IReadOnlyList<string> Recipients(SavedReport r)
        {
            try
            {
                // A blank value and a JSON null both give an empty list.
                return string.IsNullOrWhiteSpace(r.RecipientsJson)
                    ? []
                    : JsonSerializer.Deserialize<List<string>>(r.RecipientsJson, Json) ?? [];
            }
            catch (JsonException)
            {
                // A saved report whose recipients string does not deserialise is no reason to fail the delivery.
                return [];
            }
        }
        /// <summary>The email body of a report: its headline figures, then each table as aligned text, so the
        /// mail is legible without opening the attachment. Long tables are cut to a screenful, the CSV is whole.</summary>
        public static string Text(ReportTable t)
        {
            var sb = new StringBuilder();
            foreach (var k in t.Kpis) sb.Append(k.Label).Append(": ").Append(k.Value).Append(k.Sub is null ? "" : " (" + k.Sub + ")").Append("\r\n");
            // The blank separator line is written only after KPIs, so a table-only mail starts at
            // the header.
            if (t.Kpis.Count > 0) sb.Append("\r\n");

            sb.Append(TextTable(t));
            foreach (var s in t.Sections) sb.Append("\r\n").Append(s.Title).Append("\r\n").Append(TextTable(s));
            return sb.ToString();
        }

        private static string TextTable(ReportTable t)
        {
            // At most 40 data rows are printed per table, and columns are at most 30 characters
            // wide.
            const int Max = 40;

            // The header is measured and printed with the rows but does not count against Max.
            var rows = new List<IReadOnlyList<string>> { t.Columns };
            rows.AddRange(t.Rows.Take(Max));

            // The header decides the column count. Rows with more cells lose the extras, and
            // shorter rows are padded with blanks. rows is never empty, so Max always has input.
            var widths = Enumerable.Range(0, t.Columns.Count)
                .Select(i => Math.Min(30, rows.Max(r => i < r.Count ? r[i].Length : 0)))
                .ToArray();

            var sb = new StringBuilder();
            // Cells are padded to width and then cut to it, so a 45-character value prints its
            // first 30 characters.
            foreach (var r in rows)
                sb.Append(string.Join("  ", Enumerable.Range(0, widths.Length)
                    .Select(i => (i < r.Count ? r[i] : "").PadRight(widths[i])[..widths[i]]))).Append("\r\n");

            // For example, 55 rows print 40 and then "... and 15 more rows in the CSV."
            if (t.Rows.Count > Max) sb.Append(CultureInfo.InvariantCulture, $"... and {t.Rows.Count - Max} more rows in the CSV.\r\n");
            if (t.Note is not null) sb.Append(t.Note).Append("\r\n");
            return sb.ToString();
        }

        /// <summary>A cell prefixed with an apostrophe when it begins with a spreadsheet formula signal
        /// — <c>= + - @</c>, tab or carriage return — so the export is not a formula-injection vector when
        /// the CSV is opened in Excel. A negative number such as -12 stays a number.</summary>
        private static string Cell(string s)
        {
            // The apostrophe is added before quoting, so "=1,2" is written as "'=1,2" in quotes.
            // Only the first character is checked.
            if (s.Length > 0 && ("=+@\t\r".Contains(s[0], StringComparison.Ordinal)
                || s[0] == '-' && !decimal.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out _))) s = "'" + s;
            // A cell is quoted only when it holds a comma, quote or line break, and inner quotes
            // are doubled: a"b becomes "a""b".
            return s.IndexOfAny([',', '"', '\n', '\r']) < 0 ? s : "\"" + s.Replace("\"", "\"\"", StringComparison.Ordinal) + "\"";
        }

        /// <summary>The schedule names a saved report accepts, as cron expressions the job runner understands.</summary>
        public static readonly IReadOnlyDictionary<string, string> Schedules = new Dictionary<string, string>
        {
            ["daily"] = "0 7 * * *",
            ["weekly"] = "0 7 * * 1",
            ["monthly"] = "0 7 1 * *",
        };
    }
}
