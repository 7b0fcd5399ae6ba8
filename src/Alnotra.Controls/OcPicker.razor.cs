using System.Collections.Generic;
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Alnotra.Controls.Services;

namespace Alnotra.Controls;

/// <summary>
/// Pick one item from a search — an autocomplete that searches as the user
/// types and may offer to add a new entry. The lookup field of every lines
/// grid.
///
/// <para>Rendered in place. The list sits inside the wrapper, so it never
/// needs a portal. JavaScript only fits it to the viewport and scrolls the
/// highlighted option into view.</para>
///
/// <para>While the list is up keyboard focus stays on the input and the
/// highlighted position is announced through <c>aria-activedescendant</c>.
/// A mouse-down on an option is cancelled, so a click never takes focus
/// away from the input.</para>
/// </summary>
public class OcPicker<TItem> : ComponentBase, IAsyncDisposable where TItem : class
{
    [Parameter(CaptureUnmatchedValues = true)]
    public IReadOnlyDictionary<string, object> AdditionalAttributes { get; set; }

    // Everything unmatched (aria-*, data-*, title, future DOM events) lands
    // on the input element, which is the native control.

    [Inject] private OcJs Js { get; set; } = default!;

    /// <summary>
    /// The native input: the control itself, which keeps its own semantics.
    /// Exposed so the caller can <c>FocusAsync</c> it.
    /// </summary>
    public ElementReference Element { get; private set; }

    private ElementReference _list;
    private CancellationTokenSource _searchCts;
    /// <summary>
    /// Each instance gets its own prefix, "oc-p-" plus ten hex digits of a new GUID, so that
    /// aria-controls and aria-activedescendant point at this picker's own list and options when
    /// several pickers share a page.
    /// </summary>
    private readonly string _uid = "oc-p-" + Guid.NewGuid().ToString("N")[..10];

    private IReadOnlyList<TItem> _results = [];
    private string _query = string.Empty;
    /// <summary>
    /// -1 means nothing is highlighted. Otherwise this indexes the ARIA positions: result rows
    /// first, and _results.Count is the add option.
    /// </summary>
    private int _highlight = -1;
    private bool _open;
    private bool _focused;
    private bool _searching;
    private bool _attached;
    private bool _scrollPending;
    /// <summary>
    /// This is the Value last seen by OnParametersSet or set by a selection. Comparing against it
    /// tells a real change from the caller apart from a re-render that passes the same value.
    /// </summary>
    private TItem _shownValue;
    /// <summary>
    /// Without this flag, a first Value of null would match the null _shownValue, and the field
    /// would never be filled on the first pass.
    /// </summary>
    private bool _initialised;

    // ----------------------------------------------------------------- parameters

    /// <summary>
    /// Runs the lookup. The token is cancelled whenever the query changes,
    /// the list closes, or the component goes away — hand it to the database
    /// call so a superseded search stops work instead of finishing and
    /// discarding the answer.
    /// </summary>
    [Parameter, EditorRequired] public Func<string, CancellationToken, Task<IReadOnlyList<TItem>>> Search { get; set; } = default!;

    /// <summary>How an item is written in the field and in the list.</summary>
    [Parameter, EditorRequired] public Func<TItem, string> Text { get; set; } = default!;

    /// <summary>The chosen item, two-way bindable.</summary>
    [Parameter] public TItem Value { get; set; }
    [Parameter] public EventCallback<TItem> ValueChanged { get; set; }

    /// <summary>
    /// Second line of each option — a customer's tax status and address, a
    /// product's stock.
    /// </summary>
    [Parameter] public RenderFragment<TItem> Facts { get; set; }

    /// <summary>
    /// Turns free text into a new item (a new customer from over the counter)
    /// and hands it back. Adds "+ Add new" to the list.
    /// </summary>
    [Parameter] public Func<string, Task<TItem>> AddNew { get; set; }

    /// <summary>
    /// Also search when the field is empty (and on focus) and offer every
    /// item — the product box opens to your usual products. Off for a search
    /// that needs a few characters to be worth asking for.
    /// </summary>
    [Parameter] public bool SearchOnEmpty { get; set; }

    /// <summary>Advance focus to the next field after picking. Off when a picker sits alone.</summary>
    [Parameter] public bool AdvanceOnSelect { get; set; } = true;

    /// <summary>Fewest characters before the lookup runs.</summary>
    [Parameter] public int MinChars { get; set; } = 1;

    /// <summary>Wait this long after the last keystroke before searching.</summary>
    [Parameter] public int DebounceMs { get; set; } = 150;

    [Parameter] public string Id { get; set; }
    [Parameter] public string Placeholder { get; set; }
    [Parameter] public string AriaLabel { get; set; }

    /// <summary>Extra classes on the wrapper.</summary>
    [Parameter] public string CssClass { get; set; }

    /// <summary>Label of the add option.</summary>
    [Parameter] public string AddNewText { get; set; } = "+ Add new";
    [Parameter] public string NoMatchText { get; set; } = "No match";
    [Parameter] public string SearchingText { get; set; } = "Searching…";

    [Parameter] public bool Disabled { get; set; }
    [Parameter] public bool ReadOnly { get; set; }
    [Parameter] public bool Invalid { get; set; }

    private string InputId => Id ?? _uid;
    private string ListId => _uid + "-list";
    /// <summary>
    /// Formatted with the invariant culture so the id digits do not depend on the current culture.
    /// </summary>
    private string OptionId(int index) => _uid + "-o" + index.ToString(CultureInfo.InvariantCulture);

    /// <summary>
    /// The position currently highlighted, for assistive technology — it sits
    /// with the input rather than with the option. `null` when the list is
    /// closed or nothing is highlighted.
    /// </summary>
    private string ActiveDescendant =>
        _open && _highlight >= 0 ? OptionId(_highlight) : null;

    /// <summary>Positions in the ARIA sense: rows, then the add option.</summary>
    private int OptionCount => _results.Count + (AddNew != null ? 1 : 0);

    private string WrapperClasses =>
        "oc-picker" +
        (_open ? " is-open" : string.Empty) +
        (string.IsNullOrEmpty(CssClass) ? string.Empty : " " + CssClass);

    // ----------------------------------------------------------------- markup

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", WrapperClasses);

        builder.OpenElement(2, "input");
        builder.AddAttribute(3, "id", InputId);
        builder.AddAttribute(4, "type", "text");
        builder.AddAttribute(5, "class", "oc-input oc-picker__input");
        builder.AddAttribute(6, "role", "combobox");
        builder.AddAttribute(7, "autocomplete", "off");
        builder.AddAttribute(8, "spellcheck", "false");
        builder.AddAttribute(9, "aria-autocomplete", "list");
        builder.AddAttribute(10, "aria-expanded", _open ? "true" : "false");
        builder.AddAttribute(11, "aria-controls", ListId);
        // A null value makes Blazor leave the attribute out, so no stale option id is announced
        // while the list is closed.
        builder.AddAttribute(12, "aria-activedescendant", ActiveDescendant);
        builder.AddAttribute(13, "aria-label", AriaLabel);
        builder.AddAttribute(14, "aria-invalid", Invalid ? "true" : null);
        builder.AddAttribute(15, "data-oc-open", _open ? "true" : "false");
        builder.AddAttribute(16, "placeholder", Placeholder);
        builder.AddAttribute(17, "value", _query);
        builder.AddAttribute(18, "disabled", Disabled);
        builder.AddAttribute(19, "readonly", ReadOnly);
        builder.AddAttribute(20, "onfocus", EventCallback.Factory.Create<FocusEventArgs>(this, OnFocusAsync));
        builder.AddAttribute(21, "onblur", EventCallback.Factory.Create<FocusEventArgs>(this, OnBlurAsync));
        builder.AddAttribute(22, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, OnInputAsync));
        builder.AddAttribute(23, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, OnKeyDownAsync));
        // Added after the fixed attributes, so a caller's attribute with the same name replaces
        // the one set above.
        builder.AddMultipleAttributes(24, AdditionalAttributes);
        builder.AddElementReferenceCapture(25, reference => Element = reference);
        builder.CloseElement();

        if (_open)
        {
            builder.OpenElement(26, "ul");
            builder.AddAttribute(27, "id", ListId);
            builder.AddAttribute(28, "class", "oc-picker__list");
            builder.AddAttribute(29, "role", "listbox");
            builder.AddElementReferenceCapture(30, reference => _list = reference);

            // Status rows use role="presentation" and carry no index, so they never count as
            // positions for the highlight or for Enter.
            if (_searching && _results.Count == 0)
            {
                builder.OpenElement(31, "li");
                builder.AddAttribute(32, "class", "oc-picker__status");
                builder.AddAttribute(33, "role", "presentation");
                builder.AddContent(34, SearchingText);
                builder.CloseElement();
            }
            else if (_results.Count == 0 && !string.IsNullOrWhiteSpace(_query))
            {
                builder.OpenElement(35, "li");
                builder.AddAttribute(36, "class", "oc-picker__status");
                builder.AddAttribute(37, "role", "presentation");
                builder.AddContent(38, NoMatchText);
                builder.CloseElement();
            }

            for (var i = 0; i < _results.Count; i++)
            {
                // item is declared inside the loop body, so each click lambda captures its own row
                // and not the shared loop counter.
                var index = i;
                var item = _results[index];
                var active = index == _highlight;

                builder.OpenElement(39, "li");
                builder.AddAttribute(40, "id", OptionId(index));
                builder.AddAttribute(41, "class", active ? "oc-picker__option is-active" : "oc-picker__option");
                builder.AddAttribute(42, "role", "option");
                builder.AddAttribute(43, "aria-selected", active ? "true" : "false");
                builder.AddAttribute(44, "data-oc-index", index);
                // Cancelling the mouse-down keeps focus on the input. Otherwise blur would close
                // the list and remove this option before the click landed.
                builder.AddEventPreventDefaultAttribute(45, "onmousedown", true);
                builder.AddAttribute(46, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectAsync(item)));

                builder.OpenElement(47, "span");
                builder.AddAttribute(48, "class", "oc-picker__text");
                builder.AddContent(49, Text(item));
                builder.CloseElement();

                if (Facts != null)
                {
                    builder.OpenElement(50, "span");
                    builder.AddAttribute(51, "class", "oc-picker__facts");
                    builder.AddContent(52, Facts(item));
                    builder.CloseElement();
                }

                builder.CloseElement();
            }

            if (AddNew != null)
            {
                // The add option always comes one past the last row, which is the same numbering
                // that Move and Enter use.
                var addIndex = _results.Count;
                var addActive = _highlight == addIndex;

                builder.OpenElement(53, "li");
                builder.AddAttribute(54, "id", OptionId(addIndex));
                builder.AddAttribute(55, "class", addActive ? "oc-picker__option oc-picker__add is-active" : "oc-picker__option oc-picker__add");
                builder.AddAttribute(56, "role", "option");
                builder.AddAttribute(57, "aria-selected", addActive ? "true" : "false");
                builder.AddAttribute(58, "data-oc-index", addIndex);
                builder.AddEventPreventDefaultAttribute(59, "onmousedown", true);
                builder.AddAttribute(60, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddNewAsync));
                builder.AddContent(61, AddNewText);
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        builder.CloseElement();
    }

    // -------------------------------------------------------------- lifecycle

    protected override void OnParametersSet()
    {
        // Never overwrite what the user is mid-way through typing on a
        // re-render the caller did not ask for.
        if (!_focused && (!_initialised || !EqualityComparer<TItem>.Default.Equals(Value, _shownValue)))
        {
            _query = Value == null ? string.Empty : Text(Value);
        }

        // This is recorded even while the user is typing. If the caller changes Value mid-typing,
        // the field is not rewritten until blur, which rebuilds the text from Value.
        _shownValue = Value;
        _initialised = true;
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // An own flag is used rather than firstRender, so that DisposeAsync knows whether
        // attachPicker was ever called.
        if (!_attached)
        {
            _attached = true;
            await JsSafe.RunAsync(async () => await Js.InvokeVoidAsync("attachPicker", Element));
        }

        if (_scrollPending && _open)
        {
            _scrollPending = false;
            // The list is not in the DOM until this render has been flushed,
            // so this cannot run from the code that changed the highlight —
            // it runs one cycle later, where the options exist. Both are
            // best-effort: a closed circuit has no list to measure.
            await JsSafe.RunAsync(async () => await Js.InvokeVoidAsync("fitList", _list));
            await JsSafe.RunAsync(async () => await Js.InvokeVoidAsync("ensureOptionVisible", _list, _highlight));
        }
    }

    /// <summary>Moves focus to the native input.</summary>
    public ValueTask FocusAsync() => Js.InvokeVoidAsync("focus", Element, true);

    // ----------------------------------------------------------------- events

    private async Task OnFocusAsync()
    {
        _focused = true;

        // Only an empty picker opens on focus. Tabbing into a field that already has a value
        // leaves it closed.
        if (SearchOnEmpty && Value == null)
        {
            await RunSearchAsync(_query, debounce: false);
        }
    }

    private async Task OnBlurAsync()
    {
        _focused = false;
        // Cancelling first means a search still in flight returns without storing its results or
        // touching the spinner.
        CancelSearch();
        _open = false;
        _highlight = -1;

        // Leaving the field empty is leaving it empty: clear, and say so.
        if (string.IsNullOrWhiteSpace(_query))
        {
            // ValueChanged is raised only when there was something to clear, so an empty field
            // left empty stays silent.
            if (Value != null)
            {
                _shownValue = null;
                await ValueChanged.InvokeAsync(null);
            }

            return;
        }

        // Abandoned text that is not a chosen option snaps back to what the
        // chosen option is, rather than inviting a meaningless search.
        _query = Value == null ? string.Empty : Text(Value);
    }

    private async Task OnInputAsync(ChangeEventArgs e)
    {
        // A null input value counts as an empty query.
        _query = e.Value?.ToString() ?? string.Empty;
        await RunSearchAsync(_query, debounce: true);
    }

    private async Task OnKeyDownAsync(KeyboardEventArgs e)
    {
        switch (e.Key)
        {
            case "ArrowDown":
                // From the closed list this looks at what is there — the
                // product a search box falls back to when empty.
                if (!_open) { await RunSearchAsync(_query, debounce: false, force: true); return; }
                Move(1);
                break;

            case "ArrowUp":
                if (_open) Move(-1);
                break;

            case "PageDown":
                // Paging moves eight positions and stops at either end, with no wrap-around.
                if (_open) Move(8);
                break;

            case "PageUp":
                if (_open) Move(-8);
                break;

            case "Enter":
                // Closed, Enter is none of this control's business.
                if (!_open) return;

                // If the list is open with nothing highlighted, Enter does nothing.
                if (_highlight >= 0 && _highlight < _results.Count)
                {
                    await SelectAsync(_results[_highlight]);
                }
                else if (AddNew != null && _highlight == _results.Count)
                {
                    await AddNewAsync();
                }

                break;

            case "Escape":
                if (_open)
                {
                    CancelSearch();
                    _open = false;
                    _highlight = -1;
                }

                break;
        }
    }

    /// <summary>
    /// From no highlight, a downward move lands on the first position and an upward move on the
    /// last. Otherwise the move is clamped. For example, with five positions and the highlight at
    /// 3, PageDown gives 4. With no positions the call does nothing.
    /// </summary>
    private void Move(int delta)
    {
        var count = OptionCount;
        if (count == 0) return;
        _highlight = _highlight < 0
            ? (delta > 0 ? 0 : count - 1)
            : Math.Clamp(_highlight + delta, 0, count - 1);
        _scrollPending = true;
    }

    // ------------------------------------------------------------- the search

    private async Task RunSearchAsync(string query, bool debounce, bool force = false)
    {
        // At most one search is live at a time. Starting a new one ends the previous one.
        CancelSearch();

        var trimmed = query.Trim();
        // With a short query no lookup runs. For example, with MinChars 3 and "ab", the list opens
        // only if AddNew is set and holds just the add option, highlighted at 0. An empty query
        // passes when SearchOnEmpty is set, and force always passes.
        if (!force && trimmed.Length < MinChars && !(SearchOnEmpty && trimmed.Length == 0))
        {
            _results = [];
            _open = AddNew != null && trimmed.Length > 0;
            _highlight = _open ? 0 : -1;
            return;
        }

        var cts = new CancellationTokenSource();
        _searchCts = cts;
        // The list opens at once, so the searching row shows during the debounce and the lookup.
        _open = true;
        _searching = true;

        try
        {
            // Only typing is debounced. Focus and ArrowDown search immediately. A cancelled delay
            // throws OperationCanceledException, which is swallowed below.
            if (debounce && DebounceMs > 0)
            {
                await Task.Delay(DebounceMs, cts.Token);
            }

            // Keystrokes inside the debounce delay above coalesce into this
            // one search; the database is asked the question once, for what
            // the user finally meant.
            var results = await Search(trimmed, cts.Token);

            // The token may have been cancelled while a Search that ignores it kept running, so
            // its answer is dropped here.
            if (cts.IsCancellationRequested) return;

            _results = results;
            // The first position is highlighted after every answer. With no rows but AddNew set,
            // that position is the add option.
            _highlight = OptionCount > 0 ? 0 : -1;
            _scrollPending = true;
        }
        catch (OperationCanceledException) { }
        finally
        {
            // Only the search that is still the latest clears the spinner,
            // so a cancelled one cannot switch it off under its successor.
            if (ReferenceEquals(_searchCts, cts))
            {
                _searching = false;
                StateHasChanged();
            }
        }
    }

    private void CancelSearch()
    {
        var cts = _searchCts;
        _searchCts = null;
        if (cts == null) return;

        // _searching is cleared here because the finally block of the cancelled search no longer
        // sees itself as the latest and leaves the flag alone.
        cts.Cancel();
        cts.Dispose();
        _searching = false;
    }

    // ------------------------------------------------------------- selection

    private async Task SelectAsync(TItem item)
    {
        CancelSearch();
        _open = false;
        _highlight = -1;
        _query = Text(item);
        // Keeping _shownValue equal to the item means the parameter pass that follows with this
        // same Value does not rewrite the field.
        _shownValue = item;

        await ValueChanged.InvokeAsync(item);

        if (AdvanceOnSelect)
        {
            await JsSafe.RunAsync(async () => await Js.InvokeVoidAsync("focusNext", Element));
        }
    }

    private async Task AddNewAsync()
    {
        // Both Enter and a click route here, and AddNew may have been unset since the option was
        // drawn.
        if (AddNew == null) return;

        // Captured before anything can change the field: the new item is
        // seeded from what it actually said.
        var text = _query.Trim();

        CancelSearch();
        _open = false;
        _highlight = -1;

        var created = await AddNew(text);

        if (created != null)
        {
            await SelectAsync(created);
        }
        else
        {
            // The caller declined (its form is invalid, or it opened a
            // proper editor and will hand the picker a value later). Back to
            // the field, with what the user had typed still in it.
            await FocusAsync();
        }
    }

    // --------------------------------------------------------------- dispose

    public async ValueTask DisposeAsync()
    {
        // Cancelling stops an in-flight lookup once the component is gone.
        CancelSearch();

        // A picker disposed before its first render never attached, so there is nothing to detach.
        if (_attached)
        {
            await JsSafe.RunAsync(async () => await Js.InvokeVoidAsync("detachPicker", Element));
        }
    }
}
