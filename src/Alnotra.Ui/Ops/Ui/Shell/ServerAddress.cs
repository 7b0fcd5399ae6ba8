using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Alnotra.Ops.Client;
using Alnotra.Ops.Contracts;
using Alnotra.Ops.Ui.Services;
using Ox = Alnotra.Ui.Components.Kit;

namespace Alnotra.Ops.Ui.Shell;

/// <summary>
/// Shown for every address that no page of the side claims: <see cref="OpsRoot"/>
/// sends each such address here.
///
/// The address is asked of the server through <see cref="OpsWeb"/>: it either names
/// a screen to go to instead, or a file, which is then offered for saving.
/// </summary>
public class ServerAddress : ComponentBase
{
    [Inject] private IJSRuntime JS { get; set; } = null!;
    [Inject] private OpsSession Session { get; set; } = null!;
    [Inject] private OpsServer Server { get; set; } = null!;
    [Inject] private IAppPlatform Platform { get; set; } = null!;
    [Inject] private OpsWeb Web { get; set; } = null!;
    [Inject] private NavigationManager Nav { get; set; } = null!;

    private OpsFile? file;
    private string? failed;
    private string? savedTo;

    // The address as it is now — everything after this app's own folder, if the app is
    // being served from one.
    private string Relative => "/" + Nav.ToBaseRelativePath(Nav.Uri);

    protected override async Task OnInitializedAsync()
    {
        try
        {
            // What the path actually is: the server either redirects to a screen or
            // hands back the file behind the address.
            var resolved = await Web.FetchAsync(Relative);

            if (resolved.GoTo is { } screen)
            {
                // Replace, so Back does not return to this address, which would fetch and redirect
                // again. file and failed stay null, so the skeleton shows until the navigation
                // lands.
                Nav.NavigateTo(screen, replace: true);
                return;
            }

            file = resolved.File;

            if (file is null)
            {
                // No module serves it. A typed path: say so, rather than leave a blank
                // screen behind an unchanged address bar.
                failed = "This screen is not in the app yet. Open it in the browser, or go back.";
                return;
            }

            // Offered at once on arrival. The "Open or share" button offers the same file again.
            await SaveAsync();
        }
        catch (OpsApiException ex)
        {
            // A 404 gets a plain sentence. Any other status shows the server's own message.
            failed = ex.Status == 404 ? "There is no such screen or file." : ex.Message;
        }
    }

    private async Task SaveAsync()
    {
        // Offer the file; the user taps "Open or share" and chooses where it goes.
        if (file is not null)
        {
            savedTo = await Platform.SaveFileAsync(file);
        }
    }

    private async Task Back()
    {
        await JS.InvokeVoidAsync("history.back");
    }

    private Task OpenInBrowserAsync()
        => Platform.OpenExternalAsync(Server.Current.BaseFor(Session.Side) + Relative);

    /// <summary>
    /// Examples: 500 bytes shows "1 KB" (never 0), 1,536 shows "1 KB" by whole division, and
    /// 2,621,440 shows "2.5 MB". The MB figure uses the current culture's decimal mark.
    /// </summary>
    private static string Size(int bytes) => bytes < 1_048_576
        ? $"{Math.Max(1, bytes / 1024)} KB"
        : $"{bytes / (double)1_048_576:0.0} MB";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Ox.OxPage>(0);
        // The file name once known. Until then the title says whether the fetch is still running
        // or has failed.
        builder.AddComponentParameter(1, "Title", file?.FileName ?? (failed is null ? "Getting the file…" : "Not available"));
        builder.AddComponentParameter(2, "Eyebrow", "Download");
        builder.AddComponentParameter(3, "Icon", "download");
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(page =>
        {
            // A failure is checked first, so it is shown even if a file was set before the
            // failure.
            if (failed is not null)
            {
                page.OpenComponent<Ox.OxMessage>(5);
                page.AddComponentParameter(6, "Severity", Ox.Severity.Warning);
                page.AddComponentParameter(7, "Text", failed);
                page.CloseComponent();
                page.OpenElement(8, "div");
                page.AddAttribute(9, "style", "display:flex;gap:8px;margin-top:12px;flex-wrap:wrap");
                page.OpenComponent<Ox.OxButton>(10);
                page.AddComponentParameter(11, "Text", "Back");
                page.AddComponentParameter(12, "Icon", "arrow-left");
                page.AddComponentParameter(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Back));
                page.CloseComponent();
                page.OpenComponent<Ox.OxButton>(14);
                page.AddComponentParameter(15, "Text", "Open in the browser");
                page.AddComponentParameter(16, "Icon", "external-link");
                page.AddComponentParameter(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenInBrowserAsync));
                page.CloseComponent();
                page.CloseElement();
            }
            else if (file is null)
            {
                page.OpenComponent<Ox.OxSkeleton>(18);
                page.AddComponentParameter(19, "Lines", 3);
                page.CloseComponent();
            }
            else
            {
                page.OpenComponent<Ox.OxMessage>(20);
                page.AddComponentParameter(21, "Severity", Ox.Severity.Success);
                // The "saved to" part is left out while SaveFileAsync has returned null or has not
                // run.
                page.AddComponentParameter(22, "Text", file.FileName + " · " + Size(file.Content.Length)
                                                       + (savedTo is null ? "" : " · saved to " + savedTo));
                page.CloseComponent();
                page.OpenElement(23, "div");
                page.AddAttribute(24, "style", "display:flex;gap:8px;margin-top:12px;flex-wrap:wrap");
                page.OpenComponent<Ox.OxButton>(25);
                page.AddComponentParameter(26, "Text", "Open or share");
                page.AddComponentParameter(27, "Icon", "share");
                page.AddComponentParameter(28, "Variant", Ox.ButtonVariant.Primary);
                page.AddComponentParameter(29, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveAsync));
                page.CloseComponent();
                page.OpenComponent<Ox.OxButton>(30);
                page.AddComponentParameter(31, "Text", "Back");
                page.AddComponentParameter(32, "Icon", "arrow-left");
                page.AddComponentParameter(33, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Back));
                page.CloseComponent();
                page.CloseElement();
            }
        }));
        builder.CloseComponent();
    }
}
