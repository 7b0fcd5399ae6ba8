using Microsoft.AspNetCore.Components;

namespace Alnotra.Ui.Components.Kit;

/// <summary>
/// Base for the kit's form-control primitives. It supplies the parameters every control
/// shares — label, hint, error, required, disabled, size — and <b>an id is generated when none
/// is given</b>, so a label always gets an <c>id</c> to point at and <c>aria-describedby</c>
/// has something to reference.
///
/// Concrete inputs build on this with <c>OxField</c>, which renders the label and the
/// hint/error line.
/// </summary>
public abstract class OxInputBase : ComponentBase
{
    /// <summary>
    /// Created once per instance, so an auto id stays the same across re-renders. It is used only
    /// when neither Id nor Name is set. Otherwise Name is used, with '.', '[' and ']' each turned
    /// into '-'. For example, "Items[0].Phone" becomes "Items-0--Phone".
    /// </summary>
    private readonly string _auto = "ox-" + Guid.NewGuid().ToString("N")[..8];

    /// <summary>Form field name.</summary>
    [Parameter] public string? Name { get; set; }
    /// <summary>DOM id — and the label's `for`. Auto-generated when omitted.</summary>
    [Parameter] public string? Id { get; set; }
    /// <summary>Visible caption above the control.</summary>
    [Parameter] public string? Label { get; set; }
    /// <summary>Keep <see cref="Label"/> but don't render it.</summary>
    [Parameter] public bool HideLabel { get; set; }
    /// <summary>Neutral help line under the control.</summary>
    [Parameter] public string? Hint { get; set; }
    /// <summary>Validation message — marks the field invalid.</summary>
    [Parameter] public string? Error { get; set; }
    /// <summary>Required.</summary>
    [Parameter] public bool Required { get; set; }
    /// <summary>Disabled.</summary>
    [Parameter] public bool Disabled { get; set; }
    /// <summary>Read-only.</summary>
    [Parameter] public bool ReadOnly { get; set; }
    /// <summary>Control height — <c>Small</c> / <c>Medium</c> (default) / <c>Large</c>.</summary>
    [Parameter] public ControlSize Size { get; set; } = ControlSize.Medium;
    /// <summary>Extra class on the field wrapper.</summary>
    [Parameter] public string? CssClass { get; set; }

    /// <summary>Any other attribute (<c>maxlength</c>, <c>autocomplete</c>, <c>autofocus</c> …).</summary>
    [Parameter(CaptureUnmatchedValues = true)]
    public IReadOnlyDictionary<string, object>? Attributes { get; set; }

    /// <summary>The DOM id the concrete input renders under and the label points at.</summary>
    protected string FieldId => Id ?? (Name is not null
        ? Name.Replace('.', '-').Replace('[', '-').Replace(']', '-')
        : _auto);

    /// <summary>The help/error element's id — wired into <c>aria-describedby</c>.</summary>
    protected string MessageId => FieldId + "-msg";

    /// <summary>
    /// This only checks for null, so an empty Error string still marks the field invalid. Likewise,
    /// an empty Hint or Error still makes DescribedBy point at the message id.
    /// </summary>
    protected bool Invalid => Error is not null;

    /// <summary>
    /// The <c>aria-describedby</c> to stamp on the input — the message line's id, and
    /// <b>absent entirely</b> when neither an error nor a hint is given.
    /// </summary>
    protected string? DescribedBy => Error is null && Hint is null ? null : MessageId;

    /// <summary>Classes for the field wrapper: kind + size + the invalid/disabled/readonly states.</summary>
    protected string FieldCss(string kind) => string.Join(' ', new[]
    {
        "oxi-field", kind,
        Size switch { ControlSize.Small => "sm", ControlSize.Large => "lg", _ => "" },
        Invalid ? "invalid" : "",
        Disabled ? "disabled" : "",
        ReadOnly ? "readonly" : "",
        CssClass ?? "",
    }.Where(c => c.Length > 0));
}
