/*
 * Renders one commission statement as a strip of five headline figures followed by up to three
 * tables: the statement's lines, its payouts and earlier imported statements. BuildRenderTree lays
 * these out through Section and Table. Each table row comes from a static RenderFragment that
 * takes one item and writes a tr through the small Cell, Muted, Day and Status helpers. Each
 * helper takes a base sequence number and uses a fixed run of numbers after it, so callers space
 * their sequence numbers to leave room. Only the two parameters are read, and nothing is kept
 * between renders.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Alnotra.Core.Data.Entities;
using Alnotra.Core.Data.Partners;
using Alnotra.Ui.Components.Kit;

namespace Alnotra.Ui.Components;

/// <summary>
/// One issued commission statement in full: its totals, its lines, the payouts
/// in its period, and any statements issued before it.
/// </summary>
public class PartnerStatementView : ComponentBase
{
    [Parameter, EditorRequired] public CommissionStatement Statement { get; set; } = null!;

    /// <summary>Statements issued by the product before Alnotra, shown beneath the current one.</summary>
    [Parameter] public IReadOnlyList<ImportedStatementRow>? Earlier { get; set; }

    /// <summary>
    /// Raw header markup for the lines table. Its seven th cells must match the columns argument of
    /// 7 passed with it and the seven td cells that LineRow writes.
    /// </summary>
    private const string LineHeader =
        "<th scope=\"col\">Date</th>" +
        "<th scope=\"col\">Line</th>" +
        "<th scope=\"col\">Customer</th>" +
        "<th scope=\"col\">Invoice</th>" +
        "<th scope=\"col\" class=\"num\">Base</th>" +
        "<th scope=\"col\" class=\"num\">Amount</th>" +
        "<th scope=\"col\">Status</th>";

    /// <summary>
    /// Six headings, matching the columns argument of 6 and the six cells written by PayoutRow.
    /// </summary>
    private const string PayoutHeader =
        "<th scope=\"col\">Period</th>" +
        "<th scope=\"col\" class=\"num\">Commission</th>" +
        "<th scope=\"col\" class=\"num\">GST</th>" +
        "<th scope=\"col\" class=\"num\">TDS</th>" +
        "<th scope=\"col\" class=\"num\">Net</th>" +
        "<th scope=\"col\">Status</th>";

    /// <summary>
    /// Six headings, matching the columns argument of 6 and the six cells written by EarlierRow.
    /// </summary>
    private const string EarlierHeader =
        "<th scope=\"col\">Statement</th>" +
        "<th scope=\"col\">Period</th>" +
        "<th scope=\"col\" class=\"num\">Accrued</th>" +
        "<th scope=\"col\" class=\"num\">Clawed back</th>" +
        "<th scope=\"col\" class=\"num\">Net</th>" +
        "<th scope=\"col\">Paid</th>";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sub, Tone and the icon are optional per figure, so Stat is called once for each figure.
        // Only the last figure carries a sub-caption saying its amount is before GST and TDS.
        builder.OpenComponent<OxStats>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(stats =>
        {
            Stat(stats, "Commission", Formats.Money(Statement.Commission), "percent");
            Stat(stats, "Onboarding bounties", Formats.Money(Statement.Bounties), "star");
            Stat(stats, "Clawbacks", Formats.Money(Statement.Clawbacks), "undo", OxTone.Warning);
            Stat(stats, "Net earned", Formats.Money(Statement.Net), "wallet", OxTone.Success);
            Stat(stats, "Unpaid at period end", Formats.Money(Statement.UnpaidAtEnd), "clock", OxTone.Info,
                "before GST and TDS");
        }));
        builder.CloseComponent();

        // The lines section is always rendered, even when there are no lines. In that case the
        // table shows the empty message instead, and the section count shows 0.
        Section(builder, 2, "Statement " + Statement.Number, "receipt", Statement.Lines.Count,
            Table(Statement.Lines, "Statement lines", 7, "No commission, bounty or clawback in this period.",
                LineHeader, LineRow));

        // Section uses six sequence numbers from its base, so the bases 2, 10 and 20 never
        // overlap. Each section keeps its numbers whether or not the sections before it appear,
        // which keeps render diffing stable.
        if (Statement.Payouts.Count > 0)
        {
            // Payouts get no count badge, because null is passed and Section then leaves Count
            // out. The section is skipped entirely when there are no payouts, so no empty text is
            // given.
            Section(builder, 10, "Payouts in the period", "wallet", null,
                Table(Statement.Payouts, "Payouts", 6, null, PayoutHeader, PayoutRow));
        }

        // The pattern is false for both null and empty lists, so the earlier section is left out
        // in either case.
        if (Earlier is { Count: > 0 } earlier)
        {
            Section(builder, 20, "Earlier statements (issued by the product before Alnotra)", "history", earlier.Count,
                Table(earlier, "Earlier statements", 6, null, EarlierHeader, EarlierRow));
        }
    }

    /// <summary>
    /// Sequence numbers jump past the helpers' ranges. For example, Day uses 2 to 4, so the next
    /// element starts at 5, and Muted and Cell each use three numbers.
    /// </summary>
    private static readonly RenderFragment<StatementLine> LineRow = line => b =>
    {
        b.OpenElement(0, "tr");
        b.OpenElement(1, "td");
        Day(b, 2, line.AccruedAtUtc);
        b.CloseElement();
        b.OpenElement(5, "td");
        b.AddContent(6, PartnerLedgerService.Kind(line.Kind));
        // The note under the line kind is not shown for bounty lines.
        if (line.Note != null && line.Kind != CommissionKind.Bounty)
            Muted(b, 7, line.Note);
        b.CloseElement();
        b.OpenElement(10, "td");
        b.AddContent(11, line.Customer);
        if (line.Product != null)
            Muted(b, 12, line.Product);
        b.CloseElement();
        // An invoice-less line shows an em dash in the cell instead of an empty cell.
        Cell(b, 15, line.Invoice ?? "—", "mono");
        Cell(b, 18, Formats.Money(line.Base), "num");
        Cell(b, 21, Formats.Money(line.Amount), "num");
        b.OpenElement(24, "td");
        Status(b, 25, line.Status.ToString());
        b.CloseElement();
        b.CloseElement();
    };

    /// <summary>
    /// Each payout becomes one row showing the period, the gross, GST, TDS and net amounts, and the
    /// status.
    /// </summary>
    private static readonly RenderFragment<StatementPayout> PayoutRow = payout => b =>
    {
        b.OpenElement(0, "tr");
        b.OpenElement(1, "td");
        // Only the end date carries the year, and the invariant culture keeps month names in
        // English whatever the request culture is.
        b.AddContent(2, payout.From.ToString("dd MMM", CultureInfo.InvariantCulture) + " – " +
                        payout.To.ToString("dd MMM yyyy", CultureInfo.InvariantCulture));
        b.CloseElement();
        Cell(b, 3, Formats.Money(payout.Gross), "num");
        Cell(b, 6, Formats.Money(payout.Gst), "num");
        Cell(b, 9, Formats.Money(payout.Tds), "num");
        Cell(b, 12, Formats.Money(payout.Net), "num");
        b.OpenElement(15, "td");
        Status(b, 16, payout.Status.ToString());
        // The UTR goes under the status chip in a monospace muted line, and only when one is
        // present.
        if (payout.Utr != null)
            Muted(b, 18, payout.Utr, "mono small muted");
        b.CloseElement();
        b.CloseElement();
    };

    /// <summary>
    /// Each imported statement becomes one row. The number is shown with its source and issue day
    /// beneath it, and the period with its accrual and clawback counts.
    /// </summary>
    private static readonly RenderFragment<ImportedStatementRow> EarlierRow = row => b =>
    {
        b.OpenElement(0, "tr");

        b.OpenElement(1, "td");
        b.AddAttribute(2, "class", "mono");
        b.AddContent(3, row.Number);
        b.OpenElement(4, "div");
        b.AddAttribute(5, "class", "small muted");
        b.AddContent(6, row.Source);
        b.AddContent(7, " · issued ");
        Day(b, 8, row.IssuedAtUtc);
        b.CloseElement();
        b.CloseElement();

        b.OpenElement(11, "td");
        b.AddContent(12, row.From.ToString("dd MMM yyyy", CultureInfo.InvariantCulture) + " – " +
                         row.To.ToString("dd MMM yyyy", CultureInfo.InvariantCulture));
        Muted(b, 13, $"{row.Accruals} accrual(s), {row.Clawbacks} clawback(s)");
        b.CloseElement();

        Cell(b, 16, Formats.Money(row.AccrualTotal), "num");
        Cell(b, 19, Formats.Money(row.ClawbackTotal), "num");

        b.OpenElement(22, "td");
        b.AddAttribute(23, "class", "num");
        b.AddContent(24, Formats.Money(row.Net));
        // A zero offset is not shown. Any other offset is added under the net amount.
        if (row.Offset != 0)
            Muted(b, 25, "offset " + Formats.Money(row.Offset));
        b.CloseElement();

        b.OpenElement(28, "td");
        // A paid row shows its paid date only if PaidOn is set, and adds the UTR after a middle
        // dot only if there is one. An unpaid row shows just a Pending chip.
        if (row.Paid)
        {
            Status(b, 29, "Paid");
            if (row.PaidOn is { } paidOn)
            {
                Muted(b, 31, paidOn.ToString("dd MMM yyyy", CultureInfo.InvariantCulture) +
                             (row.Utr == null ? "" : " · " + row.Utr));
            }
        }
        else
        {
            Status(b, 34, "Pending");
        }
        b.CloseElement();

        b.CloseElement();
    };

    /// <summary>
    /// Adds one OxStat. Sub and Tone are added only when supplied, and they keep their fixed slots
    /// 3 and 5, so leaving them out does not shift the other parameters.
    /// </summary>
    private static void Stat(RenderTreeBuilder builder, string label, string value, string icon,
        OxTone? tone = null, string? sub = null)
    {
        builder.OpenComponent<OxStat>(0);
        builder.AddComponentParameter(1, "Label", label);
        builder.AddComponentParameter(2, "Value", value);
        if (sub != null)
            builder.AddComponentParameter(3, "Sub", sub);
        builder.AddComponentParameter(4, "Icon", icon);
        if (tone is { } t)
            builder.AddComponentParameter(5, "Tone", t);
        builder.CloseComponent();
    }

    /// <summary>
    /// Wraps content in a flush OxSection using sequence numbers from sequence to sequence+5. Count
    /// is added only when it is not null.
    /// </summary>
    private static void Section(RenderTreeBuilder builder, int sequence, string title, string icon, int? count,
        RenderFragment content)
    {
        builder.OpenComponent<OxSection>(sequence);
        builder.AddComponentParameter(sequence + 1, "Title", title);
        builder.AddComponentParameter(sequence + 2, "Icon", icon);
        builder.AddComponentParameter(sequence + 3, "Flush", true);
        if (count != null)
            builder.AddComponentParameter(sequence + 4, "Count", count);
        builder.AddAttribute(sequence + 5, "ChildContent", content);
        builder.CloseComponent();
    }

    /// <summary>
    /// Returns a deferred fragment rather than rendering at once, so the DataTable is built only
    /// when the section renders its ChildContent. The header string is inserted as raw markup, not
    /// as text.
    /// </summary>
    private static RenderFragment Table<T>(IEnumerable<T> rows, string caption, int columns, string? empty,
        string header, RenderFragment<T> row) => builder =>
    {
        builder.OpenComponent<DataTable<T>>(0);
        builder.AddComponentParameter(1, "Rows", rows);
        builder.AddComponentParameter(2, "Caption", caption);
        builder.AddComponentParameter(3, "Columns", columns);
        if (empty != null)
            builder.AddComponentParameter(4, "Empty", empty);
        builder.AddComponentParameter(5, "Header", (RenderFragment)(head => head.AddMarkupContent(0, header)));
        builder.AddComponentParameter(6, "Row", row);
        builder.CloseComponent();
    };

    /// <summary>
    /// Renders the UTC timestamp through When as a date only, using three sequence numbers.
    /// </summary>
    private static void Day(RenderTreeBuilder builder, int sequence, DateTime utc)
    {
        builder.OpenComponent<When>(sequence);
        builder.AddComponentParameter(sequence + 1, "Utc", utc);
        builder.AddComponentParameter(sequence + 2, "DateOnly", true);
        builder.CloseComponent();
    }

    private static void Cell(RenderTreeBuilder builder, int sequence, string text, string css)
    {
        builder.OpenElement(sequence, "td");
        builder.AddAttribute(sequence + 1, "class", css);
        builder.AddContent(sequence + 2, text);
        builder.CloseElement();
    }

    /// <summary>
    /// Adds a div with the given class, or "small muted" by default, under the current content,
    /// using three sequence numbers.
    /// </summary>
    private static void Muted(RenderTreeBuilder builder, int sequence, string? text, string css = "small muted")
    {
        builder.OpenElement(sequence, "div");
        builder.AddAttribute(sequence + 1, "class", css);
        builder.AddContent(sequence + 2, text);
        builder.CloseElement();
    }

    /// <summary>
    /// Adds an OxStatus chip for the given word, using two sequence numbers.
    /// </summary>
    private static void Status(RenderTreeBuilder builder, int sequence, string value)
    {
        builder.OpenComponent<OxStatus>(sequence);
        builder.AddComponentParameter(sequence + 1, "Value", value);
        builder.CloseComponent();
    }
}
