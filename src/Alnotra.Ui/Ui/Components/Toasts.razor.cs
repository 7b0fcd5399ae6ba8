/*
 * Shows a confirmation message and an error message as toasts inside one polite live region. Each
 * toast gets its own role, icon and dismiss button.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ui.Components;

/// <summary>
/// Saying what happened: a confirmation and a failure, each in its own toast,
/// announced to assistive technology through <c>aria-live</c> and their roles.
/// </summary>
public class Toasts : ComponentBase
{
    [Parameter] public string? Message { get; set; }
    [Parameter] public string? Error { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // When neither message is set, nothing is rendered, not even the live container.
        if (Message == null && Error == null)
            return;

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "oui-toasts");
        builder.AddAttribute(2, "aria-live", "polite");
        // Both toasts can appear together. A message gets role status, and an error gets role
        // alert with the bad style.
        if (Message != null)
            Toast(builder, 3, "oui-toast", "status", "check-circle", Message);
        if (Error != null)
            Toast(builder, 12, "oui-toast bad", "alert", "alert", Error);
        builder.CloseElement();
    }

    /// <summary>
    /// Uses nine sequence numbers from its base, so the bases 3 and 12 do not overlap.
    /// </summary>
    private static void Toast(RenderTreeBuilder builder, int sequence, string css, string role, string icon, string text)
    {
        builder.OpenElement(sequence, "div");
        builder.AddAttribute(sequence + 1, "class", css);
        builder.AddAttribute(sequence + 2, "role", role);
        builder.OpenComponent<Icon>(sequence + 3);
        builder.AddComponentParameter(sequence + 4, "Name", icon);
        builder.AddComponentParameter(sequence + 5, "Size", 18);
        builder.CloseComponent();
        builder.OpenElement(sequence + 6, "span");
        builder.AddContent(sequence + 7, text);
        builder.CloseElement();
        builder.AddMarkupContent(sequence + 8, "<button type=\"button\" aria-label=\"Dismiss\">×</button>");
        builder.CloseElement();
    }
}
