/*
 * Renders the lock page inside AuthFrame: a lock icon, heading, hint, an optional warning and an
 * Unlock button. After the first render it tries to unlock once through the injected AppLock, and
 * the button click runs the same attempt again. Each attempt stores whether it failed and
 * re-renders, so the warning reflects only the latest result.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Alnotra.Ops.Ui.Services;
using Alnotra.Ui.Components.Kit;

namespace Alnotra.Ops.Ui.Shell;

/// <summary>
/// The app lock: the auth frame with an unlock prompt for a fingerprint, face, PIN or Windows
/// Hello. It unlocks on first render; a failed attempt shows a warning and the Unlock button
/// retries.
/// </summary>
public class LockScreen : ComponentBase
{
    /// <summary>
    /// Starts false, so the first render never shows the warning; only UnlockAsync changes it.
    /// </summary>
    private bool failed;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<AuthFrame>(0);
        builder.AddComponentParameter(1, "ChildContent", (RenderFragment)(frame =>
        {
            frame.OpenComponent<CardIcon>(2);
            frame.AddComponentParameter(3, "Name", "lock");
            frame.CloseComponent();
            frame.AddMarkupContent(4, "<h1>Alnotra Ops is locked</h1>");
            frame.AddMarkupContent(5, "<p class=\"hint\">Unlock with your fingerprint, face, PIN or Windows Hello.</p>");
            // A later successful attempt clears the flag and removes this warning.
            if (failed)
            {
                frame.OpenComponent<OxMessage>(6);
                frame.AddComponentParameter(7, "Severity", Severity.Warning);
                frame.AddComponentParameter(8, "Text", "Not unlocked. Try again.");
                frame.AddComponentParameter(9, "Dense", true);
                frame.CloseComponent();
            }
            frame.OpenComponent<OxButton>(10);
            frame.AddComponentParameter(11, "Text", "Unlock");
            frame.AddComponentParameter(12, "Icon", "lock");
            frame.AddComponentParameter(13, "Variant", ButtonVariant.Primary);
            frame.AddComponentParameter(14, "Block", true);
            frame.AddComponentParameter(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, UnlockAsync));
            frame.CloseComponent();
        }));
        builder.CloseComponent();
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            // The attempt runs after the first render, so the locked page is already on screen
            // while it is awaited.
            await UnlockAsync();
        }
    }

    private async Task UnlockAsync()
    {
        var ok = await Lock.UnlockAsync();
        failed = !ok;
        // OnAfterRenderAsync does not re-render by itself, so without this call a failure from the
        // automatic first attempt would not show its warning.
        StateHasChanged();
    }

    /// <summary>The app lock that performs the unlock.</summary>
    [Inject] private AppLock Lock { get; set; } = null!;
}
