using Microsoft.AspNetCore.Components;
using Alnotra.Controls.Periods;

namespace Alnotra.Controls;

/// <summary>
/// The report-period bar: a period choice, a From date, a To date,
/// and a Show button.
///
/// Pick a named period and the two dates fill in; choose Custom and the dates
/// can be typed into. A date the picker has run backwards blocks Show with a message,
/// and the request is not sent. The bar styles itself: its fields are the usual
/// Alnotra fields, its Show is the kit's primary button, nothing to borrow.
///
/// <para>
/// It reports through <see cref="Value"/>, and raises <see cref="OnShow"/> when
/// the caller wants a request sent - so the same bar drives a report, a chart or
/// a summary card.
/// </para>
/// </summary>
public partial class OcPeriodBar : ComponentBase
{
    private static readonly IReadOnlyList<PeriodOption> DefaultOptions =
    [
        new PeriodOption(PeriodCodes.Today, "Today"),
        new PeriodOption(PeriodCodes.ThisMonth, "This month"),
        new PeriodOption(PeriodCodes.ThisFinancialYear, "This financial year"),
        new PeriodOption(PeriodCodes.PreviousFinancialYear, "Last financial year"),
        new PeriodOption(PeriodCodes.Custom, "Custom"),
    ];

    [Inject] private IPeriodResolver? RegisteredResolver { get; set; }
    [Inject] private TimeProvider? Clock { get; set; }

    // null falls back to DefaultOptions above.
    private IReadOnlyList<PeriodOption> EffectiveOptions => Options ?? DefaultOptions;

    /// <summary>
    /// The parameter wins over the injected resolver.
    /// </summary>
    private IPeriodResolver? ActiveResolver => Resolver ?? RegisteredResolver;

    /// <summary>The field's value: either an already-resolved period, or a blank one to fill in.</summary>
    [Parameter] public PeriodSelection? Value { get; set; }

    /// <summary>Fires when the period changes - a choice, or a date edited by hand.</summary>
    [Parameter] public EventCallback<PeriodSelection> ValueChanged { get; set; }

    /// <summary>Fires when the report should be produced - the Show button, or a change when <see cref="ShowOnChange"/>.</summary>
    [Parameter] public EventCallback<PeriodSelection> OnShow { get; set; }

    [Parameter] public IReadOnlyList<PeriodOption>? Options { get; set; }

    [Parameter] public IPeriodResolver? Resolver { get; set; }

    [Parameter] public bool ShowButton { get; set; } = true;

    /// <summary>Produce the report the moment the period changes, without waiting for Show.</summary>
    [Parameter] public bool ShowOnChange { get; set; }
    [Parameter] public bool Disabled { get; set; }

    /// <summary>The code a blank field starts from.</summary>
    [Parameter] public string DefaultCode { get; set; } = PeriodCodes.ThisMonth;

    [Parameter] public string? CssClass { get; set; }

    [Parameter] public string GroupLabel { get; set; } = "Report period";
    [Parameter] public string PeriodLabel { get; set; } = "Period";
    [Parameter] public string FromLabel { get; set; } = "From";
    [Parameter] public string ToLabel { get; set; } = "To";
    [Parameter] public string ShowText { get; set; } = "Show";
    [Parameter] public string BackwardsText { get; set; } = "The From date is after the To date.";
    [Parameter] public string MissingDateText { get; set; } = "Fill in both dates.";

    private string _code = PeriodCodes.ThisMonth;
    private DateOnly? _from;
    private DateOnly? _to;
    private string? _problem;
    private PeriodSelection? _applied;

    private bool IsCustom => _code == PeriodCodes.Custom;

    /// <summary>
    /// Equal dates pass, which gives a one-day period.
    /// </summary>
    private bool CanShow => _from is not null && _to is not null && _from <= _to;

    /// <summary>Today on the host's clock - the anchor every named period resolves against.</summary>
    private DateOnly Today => DateOnly.FromDateTime(Clock!.GetLocalNow().DateTime);

    private string CssClasses => "oc-period" + (string.IsNullOrEmpty(CssClass) ? string.Empty : " " + CssClass);

    protected override async Task OnParametersSetAsync()
    {
        // A selection this bar published comes straight back as Value. Skipping it when it equals
        // the last applied one keeps the boxes from being re-resolved or overwritten.
        if (Value is not null && Value == _applied)
            return;

        if (Value is null)
        {
            // The default code is applied, and ValueChanged raised, only while nothing has been
            // applied yet. A later null Value leaves the current period in place.
            if (_applied is null)
                await ApplyCodeAsync(DefaultCode, raise: true);
            return;
        }

        _applied = Value;
        _code = PeriodCodes.IsKnown(Value.Code) ? Value.Code : DefaultCode;

        // Only Custom takes its dates from Value. A named code ignores Value's dates and resolves
        // them again against today.
        if (IsCustom)
        {
            _from = Value.From;
            _to = Value.To;
        }
        else
        {
            await ResolveIntoBoxesAsync();
        }
    }

    private async Task OnCodeChangedAsync(ChangeEventArgs e)
    {
        await ApplyCodeAsync(e.Value?.ToString() ?? DefaultCode, raise: true);
    }

    private async Task ApplyCodeAsync(string code, bool raise)
    {
        _code = PeriodCodes.IsKnown(code) ? code : DefaultCode;

        if (!IsCustom)
            await ResolveIntoBoxesAsync();

        // Any message is cleared on a code change, even if the new dates do not pass CanShow.
        _problem = null;

        if (raise && CanShow)
            await PublishAsync(ShowOnChange);
    }

    /// <summary>Fill the two date boxes from the named period's own resolver.</summary>
    private async Task ResolveIntoBoxesAsync()
    {
        // This needs a resolver from the Resolver parameter or the service container, plus a
        // registered TimeProvider for Today.
        var resolved = await ActiveResolver!.ResolveAsync(_code, Today);
        // A null result leaves whatever dates were already in the boxes.
        if (resolved is not null)
        {
            _from = resolved.From;
            _to = resolved.To;
        }
    }

    private async Task OnFromChanged(ChangeEventArgs e)
    {
        // The readonly attribute only affects the browser. This guard drops edits that arrive
        // while a named period is chosen.
        if (!IsCustom)
            return;

        // An empty or malformed box parses to null, so clearing a date makes CanShow false.
        _from = Parse(e.Value?.ToString());
        await AfterCustomEditAsync();
    }

    private async Task OnToChanged(ChangeEventArgs e)
    {
        if (!IsCustom)
            return;

        _to = Parse(e.Value?.ToString());
        await AfterCustomEditAsync();
    }

    private async Task AfterCustomEditAsync()
    {
        // Only a backwards range is reported while typing. A missing date is reported only when
        // Show is pressed.
        _problem = _from is not null && _to is not null && _from > _to ? BackwardsText : null;

        if (CanShow)
            await PublishAsync(ShowOnChange);
    }

    private async Task ShowAsync()
    {
        // The named period is resolved again at click time, so a page left open past midnight
        // still reports the current day's period.
        if (!IsCustom)
            await ResolveIntoBoxesAsync();

        if (!CanShow)
        {
            _problem = _from is null || _to is null ? MissingDateText : BackwardsText;
            return;
        }

        await PublishAsync(show: true);
    }

    private async Task PublishAsync(bool show)
    {
        // _applied is set before ValueChanged is invoked, so the round trip through
        // OnParametersSetAsync is recognised and skipped.
        var selection = new PeriodSelection(_code, _from!.Value, _to!.Value);
        _applied = selection;

        await ValueChanged.InvokeAsync(selection);

        if (show)
            await OnShow.InvokeAsync(selection);
    }

    /// <summary>
    /// The value of an input of type date must use this invariant yyyy-MM-dd form. A null date
    /// renders an empty box.
    /// </summary>
    private static string Iso(DateOnly? d) => d?.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) ?? string.Empty;

    private static DateOnly? Parse(string? text) =>
        DateOnly.TryParseExact(text, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture,
            System.Globalization.DateTimeStyles.None, out var d) ? d : null;
}
