using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Alnotra.Controls.Services;

namespace Alnotra.Controls;

/// <summary>
/// Modal dialog. The native <c>&lt;dialog&gt;</c> element does the actual modality, which buys
/// Esc-to-close and focus containment for free.
/// </summary>
public class OcModal : ComponentBase, IAsyncDisposable
{
    /// <summary>
    /// Unique per instance, so the aria-labelledby and title ids of several open modals never
    /// collide.
    /// </summary>
    private readonly string _uid = "oc-m-" + Guid.NewGuid().ToString("N")[..10];
    private ElementReference _dialog;
    private DotNetObjectReference<OcModal>? _self;
    private bool _shown;

    /// <summary>Whether the dialog is open. Two-way bindable.</summary>
    [Parameter] public bool Open { get; set; }

    /// <summary>Notified when the dialog closes for any reason, including Esc and the backdrop.
    /// Required for Esc to work when <see cref="Open"/> is bound; otherwise the component reopens
    /// it on the next render.</summary>
    [Parameter] public EventCallback<bool> OpenChanged { get; set; }

    /// <summary>The dialog's body; rendered only while open.</summary>
    [Parameter] public RenderFragment? ChildContent { get; set; }

    /// <summary>The foot row; omit for no foot.</summary>
    [Parameter] public RenderFragment? Footer { get; set; }

    /// <summary>Title, required for the accessible name.</summary>
    [Parameter] public string Title { get; set; } = string.Empty;

    /// <summary>Additional class names.</summary>
    [Parameter] public string? CssClass { get; set; }

    /// <summary>Accessible name for the close button.</summary>
    [Parameter] public string CloseText { get; set; } = "Close";

    /// <summary>Use the wide dialog, for modals carrying a grid.</summary>
    [Parameter] public bool Wide { get; set; }

    [Inject] private OcJs Js { get; set; } = default!;

    private string TitleId => _uid + "-title";

    private string CssClasses =>
        "oc-modal" + (Wide ? " oc-modal--wide" : string.Empty)
        + (string.IsNullOrEmpty(CssClass) ? string.Empty : " " + CssClass);

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "dialog");
        builder.AddAttribute(1, "class", CssClasses);
        builder.AddAttribute(2, "aria-labelledby", TitleId);
        // This one element is used by showDialog, closeDialog and releaseDialog. It stays in the
        // tree while closed, so the reference remains valid.
        builder.AddElementReferenceCapture(3, element => _dialog = element);

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "oc-modal__head");

        builder.OpenElement(6, "h2");
        builder.AddAttribute(7, "id", TitleId);
        builder.AddAttribute(8, "class", "oc-modal__title");
        builder.AddContent(9, Title);
        builder.CloseElement();

        builder.OpenElement(10, "button");
        builder.AddAttribute(11, "type", "button");
        builder.AddAttribute(12, "class", "oc-icon-btn");
        builder.AddAttribute(13, "aria-label", CloseText);
        builder.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseAsync));
        builder.AddMarkupContent(15, "✕");
        builder.CloseElement();

        builder.CloseElement();

        builder.OpenElement(16, "div");
        builder.AddAttribute(17, "class", "oc-modal__body");
        builder.AddAttribute(18, "data-oc-scope");

        // Body content is torn down while closed and rebuilt on each opening. The dialog shell and
        // the footer are always rendered.
        if (Open)
        {
            builder.AddContent(19, ChildContent);
        }

        builder.CloseElement();

        if (Footer is not null)
        {
            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "oc-modal__foot");
            builder.AddContent(22, Footer);
            builder.CloseElement();
        }

        builder.CloseElement();
    }

    /// <inheritdoc />
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // _shown mirrors what the browser shows. Acting after render ensures the element exists
        // before showDialog receives it.
        if (Open && !_shown)
        {
            _shown = true;
            // Created on first show and reused across reopenings. Its presence also tells
            // DisposeAsync that the script may hold the element.
            _self ??= DotNetObjectReference.Create(this);

            await JsSafe.RunAsync(async () =>
                await Js.InvokeVoidAsync("showDialog", _dialog, _self));
        }
        else if (!Open && _shown)
        {
            // The parent set Open to false, so the browser is told to close. No OpenChanged is
            // raised, since the parent already knows.
            _shown = false;

            await JsSafe.RunAsync(async () =>
                await Js.InvokeVoidAsync("closeDialog", _dialog));
        }
    }

    /// <summary>Closes the dialog.</summary>
    public async Task CloseAsync()
    {
        if (!_shown)
        {
            // Nothing is showing in the browser; bring the parameter back in line directly.
            await NotifyClosedAsync();
            return;
        }

        // OpenChanged is not raised here; the parameter is brought in line only when
        // OnDialogClosed arrives.
        await JsSafe.RunAsync(async () => await Js.InvokeVoidAsync("closeDialog", _dialog));
    }

    /// <summary>Called from script. The browser closed the dialog itself (Esc), so the parameter
    /// is brought back in line with it.</summary>
    [JSInvokable]
    public Task OnDialogClosed() => InvokeAsync(NotifyClosedAsync);

    private async Task NotifyClosedAsync()
    {
        // Cleared first, so the following render does not send closeDialog again.
        _shown = false;

        // When OpenChanged is unbound, Open stays true. The next render then sees Open without
        // _shown and shows the dialog again.
        if (Open)
        {
            await OpenChanged.InvokeAsync(false);
        }

        StateHasChanged();
    }

    /// <inheritdoc />
    public async ValueTask DisposeAsync()
    {
        // Drops the script's reference to the dialog element.
        if (_self is not null)
        {
            // Only sent if the dialog was ever shown, because only then is _self set.
            await JsSafe.RunAsync(async () =>
                await Js.InvokeVoidAsync("releaseDialog", _dialog));
        }

        _self?.Dispose();
    }
}
