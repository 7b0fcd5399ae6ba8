using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Alnotra.Ops.Contracts;
using Alnotra.Ui.Components.Kit;

namespace Alnotra.Ui.Components;

/// <summary>What to show when a screen cannot finish loading.</summary>
/// <remarks>
/// <para>Draws the heading, one honest sentence about what went wrong, a retry, and a way back home.</para>
/// <para>The sentence is the part that earns its place. "Something went wrong" has never once helped
/// anyone. The heading says which kind of failure this is: the platform cannot be reached, the role
/// has no access, or the server failed; for an Ops API error the sentence is that error's own message.</para>
/// <para>The <c>&lt;details&gt;</c> disclosure exposes the exception's type and message to an
/// operator, and only for errors that did not come from the Ops API.</para>
/// </remarks>
public class ScreenProblem : ComponentBase
{
    /// <summary>The exception the screen faulted with. Null only if the caller passes nothing to triage.</summary>
    [Parameter]
    public Exception? Error { get; set; }

    /// <summary>Invoked when the operator asks to try again.</summary>
    [Parameter]
    public EventCallback OnRetry { get; set; }

    /// <summary>
    /// Sequence numbers are literal constants because the renderer diffs by them. Each one stays
    /// fixed even inside conditional blocks, so never compute or reuse one.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "op-problem");
        // role="alert" makes a screen reader announce the problem as soon as it renders.
        builder.AddAttribute(2, "role", "alert");

        builder.OpenElement(3, "span");
        builder.AddAttribute(4, "class", "op-problem-ico");
        builder.OpenComponent<Icon>(5);
        // The icon and the retry label both switch on Offline, so an unreachable platform shows
        // "wifi" and "Reconnect" together.
        builder.AddComponentParameter(6, "Name", Offline ? "wifi" : "alert");
        builder.AddComponentParameter(7, "Size", 26);
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(8, "h1");
        builder.AddContent(9, Heading);
        builder.CloseElement();

        builder.OpenElement(10, "p");
        builder.AddAttribute(11, "class", "lead");
        builder.AddContent(12, Sentence);
        builder.CloseElement();

        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "op-problem-actions");
        builder.OpenComponent<OxButton>(15);
        builder.AddComponentParameter(16, "Text", Offline ? "Reconnect" : "Try again");
        builder.AddComponentParameter(17, "Icon", "refresh");
        builder.AddComponentParameter(18, "Variant", ButtonVariant.Primary);
        // This wraps OnRetry in a mouse callback for OxButton. If OnRetry is left unset, the click
        // does nothing.
        builder.AddComponentParameter(19, "onclick",
            EventCallback.Factory.Create<MouseEventArgs>(this, () => OnRetry.InvokeAsync()));
        builder.CloseComponent();
        builder.OpenComponent<OxButton>(20);
        builder.AddComponentParameter(21, "Text", "Home");
        builder.AddComponentParameter(22, "Icon", "home");
        builder.AddComponentParameter(23, "Href", "/");
        builder.CloseComponent();
        builder.CloseElement();

        // Only exceptions that are neither null nor OpsApiException get the disclosure. The
        // pattern also proves Error is non-null inside the block, so the dereferences below need
        // no further check.
        if (Error is not (null or OpsApiException))
        {
            builder.OpenElement(24, "details");
            builder.AddAttribute(25, "class", "op-problem-detail");
            builder.AddMarkupContent(26, "<summary>Details for the platform team</summary>");
            builder.OpenElement(27, "pre");
            builder.AddContent(28, Error.GetType().Name);
            builder.AddContent(29, ": ");
            builder.AddContent(30, Error.Message);
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.CloseElement();
    }

    // ---- Triage ----------------------------------------------------------------------------
    //
    // These read from the thrown exception, which is why they are properties and not statics.

    private bool Offline => Error is OpsApiException { IsOffline: true };

    /// <summary>
    /// Arm order matters: IsOffline is tested before IsForbidden, so an error with both flags reads
    /// as offline. The bare OpsApiException arm must stay last among the Ops arms or it would catch
    /// them all.
    /// </summary>
    private string Heading => Error switch
    {
        // Offline or not, the user's correct action is the same: wait and retry. The reason the
        // heading differs is so they know WHICH failure this is.
        OpsApiException { IsOffline: true } => "Cannot reach Alnotra",
        OpsApiException { IsForbidden: true } => "Not open to your role",
        OpsApiException => "The server could not do this",
        _ => "This screen hit a problem",
    };

    /// <summary>
    /// An Ops API error shows its own message verbatim. A null Error or any other exception gets
    /// the generic sentence.
    /// </summary>
    private string Sentence => Error switch
    {
        OpsApiException api => api.Message,
        _ => "Try again. If it keeps happening, tell the platform team what you were doing.",
    };
}
