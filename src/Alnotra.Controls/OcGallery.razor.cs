/*
 * A Blazor component that draws one section per control by hand in BuildRenderTree and keeps every
 * bound value in its own fields, so each callback writes a field and the next render shows it. The
 * party picker searches an in-memory list, and its "add new" path opens a modal and hands the
 * picker a pending task that the modal's buttons later complete. The entry grid edits the `_lines`
 * list of mutable `SampleLine` objects, and the same list feeds the running totals and the draft
 * autosave. Component references captured during rendering let the hot keys, the Check button and
 * the scanner reach the picker and the grid after the first render.
 */
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Alnotra.Controls.Formatting;
using Alnotra.Controls.Periods;
using Alnotra.Controls.Services;

namespace Alnotra.Controls;

/// <summary>Every control on one page, together.</summary>
public class OcGallery : ComponentBase
{
    // Sample parties and items, held in memory for the demo.
    private readonly List<SampleParty> _parties = [
        new(1, "Shoreline Hardware", "Indore", "90000 10001"),
        new(2, "Shoreline Home Centre", "Dewas", "90000 10002"),
        new(3, "Brick & Beam Co", "Ujjain", "90000 10003"),
        new(4, "Galaxy Colours", "Indore", "90000 10004")];
    /// <summary>
    /// Each item is Id, Name, Price, GstRate in percent, and Stock; the scanner matches a scanned
    /// code against Id as text.
    /// </summary>
    private readonly List<SampleItem> _items = [
        new(1, "Cement bag 50 kg", 410m, 28m, 120m),
        new(2, "Emulsion paint 20 L — White", 4850m, 18m, 14m),
        new(3, "Emulsion paint 20 L — Ivory", 4850m, 18m, 6m),
        new(4, "Putty 40 kg", 980m, 18m, 32m),
        new(5, "Brush 4 inch", 95m, 12m, 210m)];

    /// <summary>
    /// Starts with one blank line. RestoreDraft replaces the whole list, so the grid, the totals
    /// and the autosave read this field again on each render rather than keeping the first list.
    /// </summary>
    private List<SampleLine> _lines = [new()];
    /// <summary>
    /// These three are filled by AddComponentReferenceCapture while rendering and stay null until
    /// the first render has run, so code that reads them checks for null first.
    /// </summary>
    private OcPicker<SampleParty> _partyPicker = default!;
    private OcEntryGrid<SampleLine> _grid = default!;
    private OcDraftAutosave<List<SampleLine>> _draft = default!;

    /// <summary>
    /// Set only through the picker's ValueChanged callback; it stays null until a party is chosen.
    /// </summary>
    private SampleParty? _party;
    private decimal? _amount;
    private decimal? _pct;
    /// <summary>
    /// Set when the amount box reports invalid input, and cleared again by OnAmountChanged when a
    /// value comes through.
    /// </summary>
    private string? _amountError;
    /// <summary>
    /// `_period` follows every change in the bar, while `_shown` changes only when the bar raises
    /// OnShow, so the two can differ.
    /// </summary>
    private PeriodSelection? _period;
    private PeriodSelection? _shown;
    private string _draftNote = string.Empty;
    private string _gridNote = string.Empty;
    private string? _phone;

    // The inline 'add new' modal.
    private bool _addOpen;
    private string _newName = string.Empty;
    private string _newCity = string.Empty;
    /// <summary>
    /// The task the picker is awaiting from AddPartyAsync. It is completed with the new party by
    /// ConfirmAdd, or with null by CancelAdd or by the modal closing. TrySetResult means only the
    /// first completion counts.
    /// </summary>
    private TaskCompletionSource<SampleParty?>? _addResult;

    /// <summary>
    /// Empty until OnInitialized fills it, so the first parameter set OnHotKeys can get is already
    /// the full list.
    /// </summary>
    private IReadOnlyList<HotKey> _hotKeys = [];

    /// <summary>
    /// Each sequence number is a fixed literal used once, so the renderer's diff can match frames
    /// between renders; reusing a number or building them in a loop would upset that matching.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "oc-gallery");
        builder.OpenComponent<OcHotKeys>(2);
        builder.AddComponentParameter(3, "Keys", _hotKeys);
        builder.CloseComponent();
        builder.AddMarkupContent(4, "\n\n    ");

        // Picker
        builder.OpenElement(5, "section");
        builder.AddMarkupContent(6, "<h2>Picker</h2>\n        ");
        builder.AddMarkupContent(7, "<p>Type \"sh\" or \"ga\". Arrow keys, Enter, Esc. \"+ Add new\" opens a modal and returns the new party selected. F4 jumps here.</p>\n        ");
        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "oc-gallery__row");
        builder.OpenComponent<OcField>(10);
        builder.AddComponentParameter(11, "Label", "Customer");
        builder.AddComponentParameter(12, "For", "gallery-party");
        builder.AddAttribute(13, "ChildContent", (RenderFragment)(field =>
        {
            field.OpenComponent<OcPicker<SampleParty>>(14);
            field.AddComponentParameter(15, "Id", "gallery-party");
            // The casts give the method groups and lambdas the exact delegate types the parameters
            // are declared with.
            field.AddComponentParameter(16, "Search", (Func<string, CancellationToken, Task<IReadOnlyList<SampleParty>>>)SearchPartiesAsync);
            field.AddComponentParameter(17, "Text", (Func<SampleParty, string>)(p => p.Name));
            field.AddComponentParameter(18, "AddNew", (Func<string, Task<SampleParty?>>)AddPartyAsync);
            field.AddComponentParameter(19, "AdvanceOnSelect", false);
            field.AddComponentParameter(20, "Value", _party);
            // An EventCallback created with `this` as receiver re-renders the gallery after it
            // runs, so "Selected:" below updates.
            field.AddComponentParameter(21, "ValueChanged", EventCallback.Factory.Create<SampleParty?>(this, value => _party = value));
            // The Facts template renders each suggestion's city and mobile, e.g. "Indore · 90000
            // 10001".
            field.AddAttribute(22, "Facts", (RenderFragment<SampleParty>)(p => facts =>
            {
                facts.AddContent(23, p.City);
                facts.AddMarkupContent(24, " · ");
                facts.AddContent(25, p.Mobile);
            }));
            field.AddComponentReferenceCapture(26, value => _partyPicker = (OcPicker<SampleParty>)value);
            field.CloseComponent();
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(27, "\n            ");
        builder.OpenElement(28, "div");
        builder.AddAttribute(29, "class", "oc-gallery__out");
        builder.AddContent(30, "Selected: ");
        // Shows the word "nothing" while no party is chosen.
        builder.AddContent(31, _party?.Name ?? "nothing");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(32, "\n\n    ");

        // Number boxes
        builder.OpenElement(33, "section");
        builder.AddMarkupContent(34, "<h2>Number boxes</h2>\n        ");
        builder.AddMarkupContent(35, "<p>Leave one empty and it stays empty — blank is not nought. Indian grouping when you leave the box.</p>\n        ");
        builder.OpenElement(36, "div");
        builder.AddAttribute(37, "class", "oc-gallery__row");
        builder.OpenComponent<OcField>(38);
        builder.AddComponentParameter(39, "Label", "Amount (₹)");
        builder.AddComponentParameter(40, "For", "gallery-amount");
        // The error text from OnInvalid is passed to the field wrapper, which shows it by the box.
        builder.AddComponentParameter(41, "Error", _amountError);
        builder.AddAttribute(42, "ChildContent", (RenderFragment)(field =>
        {
            field.OpenComponent<OcNumberBox>(43);
            field.AddComponentParameter(44, "Id", "gallery-amount");
            field.AddComponentParameter(45, "Value", _amount);
            field.AddComponentParameter(46, "ValueChanged", EventCallback.Factory.Create<decimal?>(this, OnAmountChanged));
            field.AddComponentParameter(47, "OnInvalid", EventCallback.Factory.Create<string>(this, error => _amountError = error));
            field.CloseComponent();
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(48, "\n            ");
        builder.OpenComponent<OcField>(49);
        builder.AddComponentParameter(50, "Label", "Discount % (0–100)");
        builder.AddComponentParameter(51, "For", "gallery-pct");
        builder.AddAttribute(52, "ChildContent", (RenderFragment)(field =>
        {
            field.OpenComponent<OcNumberBox>(53);
            field.AddComponentParameter(54, "Id", "gallery-pct");
            field.AddComponentParameter(55, "Min", 0m);
            field.AddComponentParameter(56, "Max", 100m);
            field.AddComponentParameter(57, "Value", _pct);
            field.AddComponentParameter(58, "ValueChanged", EventCallback.Factory.Create<decimal?>(this, value => _pct = value));
            field.CloseComponent();
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(59, "\n            ");
        builder.OpenElement(60, "div");
        builder.AddAttribute(61, "class", "oc-gallery__out");
        builder.AddMarkupContent(62, "\n                Amount: ");
        // The invariant culture prints a plain point-separated number such as 1234.5. A null value
        // prints the word "null", which keeps blank apart from 0.
        builder.AddContent(63, _amount?.ToString(CultureInfo.InvariantCulture) ?? "null");
        builder.AddMarkupContent(64, " ·\n                Discount: ");
        builder.AddContent(65, _pct?.ToString(CultureInfo.InvariantCulture) ?? "null");
        builder.AddMarkupContent(66, "<br>\n                ");
        // The amount in words appears only when a value is present; a blank box shows nothing
        // here, not "zero".
        builder.AddContent(67, _amount is null ? "" : AmountInWords.Amount(_amount.Value, "Rupees", "Paise", "Only"));
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(68, "\n\n    ");

        // Phone box
        builder.OpenElement(69, "section");
        builder.AddMarkupContent(70, "<h2>Phone box</h2>\n        ");
        builder.AddMarkupContent(71, "<p>The dialling code, and digits only - exactly ten for India. Paste \"+91 90000 00000\" to see it cleaned.</p>\n        ");
        builder.OpenComponent<OcPhoneBox>(72);
        builder.AddComponentParameter(73, "Required", true);
        builder.AddComponentParameter(74, "AriaLabel", "Mobile number");
        builder.AddComponentParameter(75, "Value", _phone);
        builder.AddComponentParameter(76, "ValueChanged", EventCallback.Factory.Create<string?>(this, value => _phone = value));
        builder.CloseComponent();
        builder.AddMarkupContent(77, "\n        ");
        builder.OpenElement(78, "div");
        builder.AddAttribute(79, "class", "oc-gallery__out");
        builder.AddContent(80, "Stored as: ");
        // An em dash stands in while the phone value is null.
        builder.AddContent(81, _phone ?? "—");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(82, "\n\n    ");

        // Report period bar
        builder.OpenElement(83, "section");
        builder.AddMarkupContent(84, "<h2>Report period bar</h2>\n        ");
        builder.AddMarkupContent(85, "<p>A named span owns its dates; only Custom reads the boxes.</p>\n        ");
        builder.OpenComponent<OcPeriodBar>(86);
        // OnShow only records the shown selection; ValueChanged keeps `_period` in step with the
        // bar.
        builder.AddComponentParameter(87, "OnShow", EventCallback.Factory.Create<PeriodSelection>(this, p => _shown = p));
        builder.AddComponentParameter(88, "Value", _period);
        builder.AddComponentParameter(89, "ValueChanged", EventCallback.Factory.Create<PeriodSelection?>(this, value => _period = value));
        builder.CloseComponent();
        builder.AddMarkupContent(90, "\n        ");
        builder.OpenElement(91, "div");
        builder.AddAttribute(92, "class", "oc-gallery__out");
        builder.AddContent(93, "Shown: ");
        // Prints the span's code and dates, e.g. a From of 1 April and a To of 30 June in the same
        // year show as 01-04-… to 30-06-…; the dash appears until OnShow first fires.
        builder.AddContent(94, _shown is null ? "—" : $"{_shown.Code} {_shown.From:dd-MM-yyyy} to {_shown.To:dd-MM-yyyy}");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(95, "\n\n    ");

        // Entry grid
        builder.OpenElement(96, "section");
        builder.AddMarkupContent(97, "<h2>Entry grid</h2>\n        ");
        builder.AddMarkupContent(98, "<p>Enter moves forward and adds a line from the last cell; Esc goes back; Up and Down move along a column; Ctrl+D on a blank line copies the line above; Ctrl+Delete removes. Narrow the window to see cards. F2 jumps to the first item.</p>\n        ");
        builder.AddMarkupContent(99, "<p>Every line needs an item and a quantity above nought; leave a cell empty to see its rule, or press Check.</p>\n\n        ");
        builder.OpenComponent<OcEntryGrid<SampleLine>>(100);
        builder.AddComponentParameter(101, "Items", _lines);
        // The callback only re-renders the gallery, so Totals and the draft model are read again
        // from `_lines`.
        builder.AddComponentParameter(102, "ItemsChanged", EventCallback.Factory.Create(this, StateHasChanged));
        builder.AddComponentParameter(103, "NewLine", (Func<SampleLine>)(() => new SampleLine()));
        builder.AddComponentParameter(104, "CopyLine", (Func<SampleLine, SampleLine>)(l => l.Copy()));
        builder.AddComponentParameter(105, "IsBlank", (Func<SampleLine, bool>)(l => l.IsBlank));
        builder.AddAttribute(106, "Columns", (RenderFragment)(columns =>
        {
            columns.OpenComponent<OcGridColumn<SampleLine>>(107);
            columns.AddComponentParameter(108, "Title", "Item");
            columns.AddComponentParameter(109, "Class", "oc-w-item");
            // A Validate function returns the message to show, or null when the cell is fine.
            columns.AddComponentParameter(110, "Validate", (Func<SampleLine, string?>)(l => l.Item is null ? "Pick an item" : null));
            columns.AddAttribute(111, "ChildContent", (RenderFragment<OcGridCell<SampleLine>>)(cell => content =>
            {
                content.OpenComponent<OcPicker<SampleItem>>(112);
                content.AddComponentParameter(113, "Search", (Func<string, CancellationToken, Task<IReadOnlyList<SampleItem>>>)SearchItemsAsync);
                content.AddComponentParameter(114, "Text", (Func<SampleItem, string>)(i => i.Name));
                content.AddComponentParameter(115, "AriaLabel", $"Item, line {cell.Index + 1}");
                content.AddComponentParameter(116, "Value", cell.Line.Item);
                // The lambda captures this cell's line object, so picking writes into that exact
                // SampleLine through PickItem.
                content.AddComponentParameter(117, "ValueChanged", EventCallback.Factory.Create<SampleItem?>(this, i => PickItem(cell.Line, i)));
                content.AddAttribute(118, "Facts", (RenderFragment<SampleItem>)(item => facts =>
                {
                    // The suggestion list shows stock in hand, e.g. "120 in hand" for the cement
                    // bag.
                    facts.AddContent(119, item.Stock);
                    facts.AddContent(120, " in hand");
                }));
                content.CloseComponent();
            }));
            columns.CloseComponent();
            columns.AddMarkupContent(121, "\n                ");

            columns.OpenComponent<OcGridColumn<SampleLine>>(122);
            columns.AddComponentParameter(123, "Title", "Qty");
            columns.AddComponentParameter(124, "Class", "oc-w-qty");
            columns.AddComponentParameter(125, "Numeric", true);
            // Null and zero both fail, as does any negative; 0.001 passes.
            columns.AddComponentParameter(126, "Validate", (Func<SampleLine, string?>)(l => l.Qty is null || l.Qty <= 0m ? "Above nought" : null));
            columns.AddAttribute(127, "ChildContent", (RenderFragment<OcGridCell<SampleLine>>)(cell => content =>
            {
                content.OpenComponent<OcNumberBox>(128);
                // Three decimals and no grouping suit quantities such as 12.5 kg, which would
                // otherwise be rounded or split with separators.
                content.AddComponentParameter(129, "Decimals", 3);
                content.AddComponentParameter(130, "Grouping", false);
                content.AddComponentParameter(131, "AriaLabel", $"Quantity, line {cell.Index + 1}");
                content.AddComponentParameter(132, "Value", cell.Line.Qty);
                // Writes straight into the line object, so Amount and Gst, being computed, change
                // with it.
                content.AddComponentParameter(133, "ValueChanged", EventCallback.Factory.Create<decimal?>(this, value => cell.Line.Qty = value));
                content.CloseComponent();
            }));
            columns.CloseComponent();
            columns.AddMarkupContent(134, "\n                ");

            columns.OpenComponent<OcGridColumn<SampleLine>>(135);
            columns.AddComponentParameter(136, "Title", "Rate");
            columns.AddComponentParameter(137, "Class", "oc-w-rate");
            columns.AddComponentParameter(138, "Numeric", true);
            columns.AddAttribute(139, "ChildContent", (RenderFragment<OcGridCell<SampleLine>>)(cell => content =>
            {
                content.OpenComponent<OcNumberBox>(140);
                content.AddComponentParameter(141, "AriaLabel", $"Rate, line {cell.Index + 1}");
                content.AddComponentParameter(142, "Value", cell.Line.Rate);
                content.AddComponentParameter(143, "ValueChanged", EventCallback.Factory.Create<decimal?>(this, value => cell.Line.Rate = value));
                content.CloseComponent();
            }));
            columns.CloseComponent();
            columns.AddMarkupContent(144, "\n                ");

            columns.OpenComponent<OcGridColumn<SampleLine>>(145);
            columns.AddComponentParameter(146, "Title", "GST %");
            columns.AddComponentParameter(147, "Class", "oc-w-pct");
            columns.AddComponentParameter(148, "Numeric", true);
            columns.AddComponentParameter(149, "HideOnCards", true);
            columns.AddComponentParameter(150, "ReadOnly", true);
            columns.AddAttribute(151, "ChildContent", (RenderFragment<OcGridCell<SampleLine>>)(cell => content =>
            {
                content.OpenElement(152, "span");
                // "0.##" drops trailing zeros: 18 prints "18" and 12.5 prints "12.5". The cell
                // stays empty until an item is picked.
                content.AddContent(153, cell.Line.Item?.GstRate.ToString("0.##", CultureInfo.InvariantCulture) ?? "");
                content.CloseElement();
            }));
            columns.CloseComponent();
            columns.AddMarkupContent(154, "\n                ");

            columns.OpenComponent<OcGridColumn<SampleLine>>(155);
            columns.AddComponentParameter(156, "Title", "Amount");
            columns.AddComponentParameter(157, "Class", "oc-w-amount");
            columns.AddComponentParameter(158, "Numeric", true);
            columns.AddComponentParameter(159, "ReadOnly", true);
            columns.AddAttribute(160, "ChildContent", (RenderFragment<OcGridCell<SampleLine>>)(cell => content =>
            {
                content.OpenComponent<OcMoney>(161);
                content.AddComponentParameter(162, "Value", cell.Line.Amount);
                content.CloseComponent();
            }));
            columns.CloseComponent();
        }));
        // Keeps the grid reference for the F2 key, CheckGridAsync and OnScannedAsync.
        builder.AddComponentReferenceCapture(163, value => _grid = (OcEntryGrid<SampleLine>)value);
        builder.CloseComponent();
        builder.AddMarkupContent(164, "\n\n        ");
        builder.OpenComponent<OcTotals>(165);
        // Totals is a computed property, so each render sums the lines afresh.
        builder.AddComponentParameter(166, "Items", Totals);
        builder.AddComponentParameter(167, "Note", "Running count — the saved bill is worked out again by the server.");
        builder.CloseComponent();
        builder.AddMarkupContent(168, "\n        ");
        builder.OpenElement(169, "button");
        builder.AddAttribute(170, "type", "button");
        builder.AddAttribute(171, "class", "oc-btn");
        builder.AddAttribute(172, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CheckGridAsync));
        builder.AddContent(173, "Check");
        builder.CloseElement();
        builder.AddMarkupContent(174, "\n        ");
        builder.OpenElement(175, "span");
        builder.AddAttribute(176, "class", "oc-gallery__out");
        builder.AddContent(177, _gridNote);
        builder.CloseElement();
        builder.AddMarkupContent(178, "\n        ");
        builder.OpenComponent<OcScanButton>(179);
        builder.AddComponentParameter(180, "ShowText", true);
        // A scanned code is passed as a string to OnScannedAsync.
        builder.AddComponentParameter(181, "OnScanned", EventCallback.Factory.Create<string>(this, OnScannedAsync));
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(182, "\n\n    ");

        // Draft autosave
        builder.OpenElement(183, "section");
        builder.AddMarkupContent(184, "<h2>Draft autosave</h2>\n        ");
        builder.AddMarkupContent(185, "<p>The grid above is saved to the draft store every 5 seconds while it changes.</p>\n        ");
        builder.OpenComponent<OcDraftAutosave<List<SampleLine>>>(186);
        // The draft is stored under this fixed key.
        builder.AddComponentParameter(187, "Key", "oc-gallery:lines");
        // Passes the current `_lines` reference; after RestoreDraft swaps the list, the next
        // render hands the new one over.
        builder.AddComponentParameter(188, "Model", _lines);
        builder.AddComponentParameter(189, "OnDraftFound", EventCallback.Factory.Create<List<SampleLine>>(this, RestoreDraft));
        builder.AddComponentReferenceCapture(190, value => _draft = (OcDraftAutosave<List<SampleLine>>)value);
        builder.CloseComponent();
        builder.AddMarkupContent(191, "\n        ");
        builder.OpenElement(192, "button");
        builder.AddAttribute(193, "type", "button");
        builder.AddAttribute(194, "class", "oc-btn");
        builder.AddAttribute(195, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ClearDraftAsync));
        builder.AddContent(196, "Clear draft");
        builder.CloseElement();
        builder.AddMarkupContent(197, "\n        ");
        builder.OpenElement(198, "span");
        builder.AddAttribute(199, "class", "oc-gallery__out");
        builder.AddContent(200, _draftNote);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(201, "\n\n    ");

        // The 'add new' modal
        builder.OpenComponent<OcModal>(202);
        builder.AddComponentParameter(203, "Open", _addOpen);
        // OnAddOpenChanged runs when the modal changes its own open state, and closing it that way
        // resolves the picker's task with null.
        builder.AddComponentParameter(204, "OpenChanged", EventCallback.Factory.Create<bool>(this, OnAddOpenChanged));
        builder.AddComponentParameter(205, "Title", "New customer");
        builder.AddAttribute(206, "ChildContent", (RenderFragment)(body =>
        {
            body.OpenComponent<OcField>(207);
            body.AddComponentParameter(208, "Label", "Name");
            body.AddComponentParameter(209, "For", "gallery-new-name");
            body.AddComponentParameter(210, "Required", true);
            body.AddAttribute(211, "ChildContent", (RenderFragment)(field =>
            {
                field.OpenElement(212, "input");
                field.AddAttribute(213, "id", "gallery-new-name");
                field.AddAttribute(214, "class", "oc-input");
                field.AddAttribute(215, "autofocus");
                // These three calls do by hand what `@bind` would: show `_newName`, write it back
                // on change, and tell the renderer that the change event updates "value".
                field.AddAttribute(216, "value", BindConverter.FormatValue(_newName));
                field.AddAttribute(217, "onchange", EventCallback.Factory.CreateBinder(this, value => _newName = value, _newName));
                field.SetUpdatesAttributeName("value");
                field.CloseElement();
            }));
            body.CloseComponent();
            body.AddMarkupContent(218, "\n            ");
            body.OpenComponent<OcField>(219);
            body.AddComponentParameter(220, "Label", "City");
            body.AddComponentParameter(221, "For", "gallery-new-city");
            body.AddAttribute(222, "ChildContent", (RenderFragment)(field =>
            {
                field.OpenElement(223, "input");
                field.AddAttribute(224, "id", "gallery-new-city");
                field.AddAttribute(225, "class", "oc-input");
                field.AddAttribute(226, "value", BindConverter.FormatValue(_newCity));
                field.AddAttribute(227, "onchange", EventCallback.Factory.CreateBinder(this, value => _newCity = value, _newCity));
                field.SetUpdatesAttributeName("value");
                field.CloseElement();
            }));
            body.CloseComponent();
        }));
        builder.AddAttribute(228, "Footer", (RenderFragment)(footer =>
        {
            footer.OpenElement(229, "button");
            footer.AddAttribute(230, "type", "button");
            footer.AddAttribute(231, "class", "oc-btn");
            // Cancel closes the modal and gives the picker null.
            footer.AddAttribute(232, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CancelAdd));
            footer.AddContent(233, "Cancel");
            footer.CloseElement();
            footer.AddMarkupContent(234, "\n            ");
            footer.OpenElement(235, "button");
            footer.AddAttribute(236, "type", "button");
            footer.AddAttribute(237, "class", "oc-btn oc-btn--primary");
            // Save does nothing while the name is blank, so the modal stays open and the picker
            // keeps waiting.
            footer.AddAttribute(238, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ConfirmAdd));
            footer.AddContent(239, "Save");
            footer.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }

    /// <summary>
    /// The hot key actions read the captured references only when pressed, by which time a render
    /// will usually have set them; the null checks cover a press before that.
    /// </summary>
    protected override void OnInitialized() =>
        // The two anchor keys: party and first item.
        _hotKeys =
        [
            new HotKey("F4", async () => { if (_partyPicker is not null) { await _partyPicker.FocusAsync(); } }),
            new HotKey("F2", async () => { if (_grid is not null) { await _grid.FocusLineAsync(0, 0); } })
        ];

    /// <summary>Bill totals from the lines.</summary>
    private IReadOnlyList<TotalItem> Totals
    {
        get
        {
            // A line counts only when it has both a quantity and a rate; otherwise Amount is null
            // and adds 0. Amount is rounded to two places away from zero: 0.333 × 95 = 31.635
            // becomes 31.64.
            var taxable = _lines.Sum(l => l.Amount ?? 0m);
            // Gst is null until an item is set as well. For 2 cement bags at 410, Amount is 820.00
            // and Gst at 28% is 229.60, so the bill total is 1049.60.
            var tax = _lines.Sum(l => l.Gst ?? 0m);
            return
            [
                new TotalItem("Taxable", taxable),
                new TotalItem("GST", tax),
                new TotalItem("Bill total", taxable + tax, Emphasis: true)
            ];
        }
    }

    // The picker asks this for its list as the user types.
    private async Task<IReadOnlyList<SampleParty>> SearchPartiesAsync(string text, CancellationToken ct)
    {
        // A cancelled token ends the delay with TaskCanceledException, so a search overtaken by
        // newer typing never returns its list.
        await Task.Delay(60, ct);   // stands in for asking the server
        // Matches the name without regard to case, or the mobile with its spaces removed, so
        // "10003" finds "90000 10003"; text containing a space never matches a mobile. At most 20
        // results come back.
        return _parties
            .Where(p => p.Name.Contains(text, StringComparison.OrdinalIgnoreCase) ||
                        p.Mobile.Replace(" ", "").Contains(text))
            .Take(20).ToList();
    }

    /// <summary>
    /// Completes at once with no delay and matches names only.
    /// </summary>
    private Task<IReadOnlyList<SampleItem>> SearchItemsAsync(string text, CancellationToken ct) =>
        Task.FromResult<IReadOnlyList<SampleItem>>(
            _items.Where(i => i.Name.Contains(text, StringComparison.OrdinalIgnoreCase)).Take(20).ToList());

    /// <summary>The item cell: sets the item, and fills rate and quantity where they are still empty.</summary>
    private void PickItem(SampleLine line, SampleItem? item)
    {
        // The item is always replaced, even by null. Rate and quantity are filled only when empty,
        // so values already typed are kept, and clearing the item leaves them as they were.
        line.Item = item;
        if (item is not null && line.Rate is null)
        {
            // Rate starts from the item's price, e.g. 4850 for either emulsion paint.
            line.Rate = item.Price;
        }

        if (item is not null && line.Qty is null)
        {
            line.Qty = 1m;
        }
    }

    // 'Add new' from the picker: ask for the rest, give back the created party.
    private Task<SampleParty?> AddPartyAsync(string typed)
    {
        // The name box starts with whatever was typed in the picker, and the city box starts
        // empty.
        _newName = typed;
        _newCity = string.Empty;
        _addResult = new TaskCompletionSource<SampleParty?>();
        _addOpen = true;
        // The picker calls this through a plain Func, not an EventCallback, so nothing re-renders
        // the gallery unless it is asked to here.
        StateHasChanged();
        // The picker awaits this task until ConfirmAdd, CancelAdd or OnAddOpenChanged completes
        // it.
        return _addResult.Task;
    }

    private void ConfirmAdd()
    {
        // A blank or whitespace name leaves the modal open and the task pending.
        if (string.IsNullOrWhiteSpace(_newName))
        {
            return;
        }

        // The new id is one past the count, so with the four sample parties it is 5. Name and city
        // are trimmed, and the mobile is left empty.
        var created = new SampleParty(_parties.Count + 1, _newName.Trim(), _newCity.Trim(), string.Empty);
        _parties.Add(created);
        _addOpen = false;
        // Completing the task hands the created party back to the awaiting picker.
        _addResult?.TrySetResult(created);
    }

    private void CancelAdd()
    {
        _addOpen = false;
        _addResult?.TrySetResult(null);
    }

    private void OnAddOpenChanged(bool open)
    {
        _addOpen = open;
        if (!open)
        {
            // If ConfirmAdd or CancelAdd has already completed the task, this TrySetResult has no
            // effect.
            _addResult?.TrySetResult(null);
        }
    }

    private void OnAmountChanged(decimal? value)
    {
        _amount = value;
        // A value arriving means the box accepted the input, so any earlier error is dropped.
        _amountError = null;
    }

    private async Task CheckGridAsync()
    {
        if (_grid is null)
        {
            return;
        }

        // ValidateAsync reports whether every cell passed; when it fails, the note counts the
        // grid's Errors.
        var ok = await _grid.ValidateAsync();
        _gridNote = ok ? "Nothing to fix." : $"{_grid.Errors.Count} cell(s) to fix.";
    }

    // A test scanner: the code is the item's id, and the line is filled and moved on from.
    private async Task OnScannedAsync(string code)
    {
        // The code must equal the id exactly as text: "3" finds the ivory paint, but "03" or " 3"
        // find nothing and the scan is ignored.
        var item = _items.FirstOrDefault(i => i.Id.ToString(CultureInfo.InvariantCulture) == code);
        if (item is null || _grid is null)
        {
            return;
        }

        // The returned row is used as an index into `_lines`, the same list given to the grid as
        // Items.
        var row = await _grid.AddLineAsync();
        // A fresh line has no rate or quantity, so PickItem fills in the item's price and a
        // quantity of 1.
        PickItem(_lines[row], item);
        // Column 1 is Qty, the second column, since F2 uses column 0 for the item, so focus lands
        // where the quantity can be corrected.
        await _grid.FocusLineAsync(row, 1);
    }

    private void RestoreDraft(List<SampleLine> draft)
    {
        // An empty draft leaves the current lines and the note as they are.
        if (draft.Count == 0)
        {
            return;
        }

        // Swaps in the draft's list; the next render passes it to the grid and the autosave.
        _lines = draft;
        _draftNote = "A draft from earlier was restored.";
    }

    private async Task ClearDraftAsync()
    {
        if (_draft is not null)
        {
            // Without a captured reference nothing is cleared, yet the note below still says
            // "Draft cleared."
            await _draft.ClearAsync();
        }

        _draftNote = "Draft cleared.";
    }

    /// <summary>A party, as the picker binds it.</summary>
    public sealed record SampleParty(int Id, string Name, string City, string Mobile);

    /// <summary>An item with what the bill needs: price, tax, and stock in hand.</summary>
    public sealed record SampleItem(int Id, string Name, decimal Price, decimal GstRate, decimal Stock);

    /// <summary>One bill line; all blank means untouched.</summary>
    public sealed class SampleLine
    {
        /// <summary>
        /// Copy shares this item instance; SampleItem is a positional record whose members are
        /// init-only.
        /// </summary>
        public SampleItem? Item { get; set; }
        /// <summary>
        /// Null means the cell was left empty, which is not 0; IsBlank needs Item, Qty and Rate all
        /// to be null.
        /// </summary>
        public decimal? Qty { get; set; }
        /// <summary>
        /// PickItem fills this from the item's price only while it is still null.
        /// </summary>
        public decimal? Rate { get; set; }

        /// <summary>Qty times rate, rounded to two places, or null while either is empty.</summary>
        public decimal? Amount => Qty is not null && Rate is not null
            ? Math.Round(Qty.Value * Rate.Value, 2, MidpointRounding.AwayFromZero)
            : null;

        /// <summary>The tax on that, by the item's rate.</summary>
        public decimal? Gst => Amount is not null && Item is not null
            ? Math.Round(Amount.Value * Item.GstRate / 100m, 2, MidpointRounding.AwayFromZero)
            : null;

        /// <summary>True when the line has nothing in it.</summary>
        public bool IsBlank => Item is null && Qty is null && Rate is null;

        /// <summary>A copy of this line, for Ctrl+D.</summary>
        public SampleLine Copy() => new() { Item = Item, Qty = Qty, Rate = Rate };
    }
}
