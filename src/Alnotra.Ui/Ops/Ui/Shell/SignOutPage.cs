using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ops.Ui.Shell;

/// <summary>The app's signed-out page (<c>/account/signout</c>).</summary>
///
/// <remarks>
/// <para>It renders the signing-out splash and, once it has rendered, signs out through the root
/// component.</para>
/// </remarks>
[Route("/account/signout")]
public class SignOutPage : ComponentBase
{
    [CascadingParameter] private OpsRoot? Root { get; set; }

    /// <inheritdoc/>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<Splash>(0);
        __builder.AddComponentParameter(1, nameof(Splash.Text), "Signing out…");
        __builder.CloseComponent();
    }

    /// <inheritdoc/>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Runs only after the first render, so the splash is on screen before sign-out starts.
        // Without a cascaded root, nothing is signed out.
        if (firstRender && Root != null)
        {
            await Root.SignOutAsync();
        }
    }
}
