using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Alnotra.Controls.Services;

namespace Alnotra.Controls;

/// <summary>
/// Scans a barcode and reports the text it read.
///
/// <para>Only offered where a scanner exists (<see cref="IDeviceFeatures" /> says
/// so): elsewhere it renders nothing, rather than a button that can only fail.
/// The caller adds the result itself — in a column it becomes a product line.</para>
/// </summary>
public class OcScanButton : ComponentBase
{
    [Parameter] public EventCallback<string> OnScanned { get; set; }

    /// <summary>Label under the icon; the button is square without it.</summary>
    [Parameter] public string Text { get; set; } = "Scan";
    [Parameter] public bool ShowText { get; set; }
    [Parameter] public bool Disabled { get; set; }
    [Parameter] public string CssClass { get; set; }

    [Inject] private IDeviceFeatures Features { get; set; } = default!;
    [Inject] private IBarcodeScanner Scanner { get; set; } = default!;

    private bool _busy;

    private string CssClasses =>
        "oc-icon-btn oc-scan" + (string.IsNullOrEmpty(CssClass) ? string.Empty : " " + CssClass);

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Without a scanner no element is produced at all, not even a disabled button.
        if (!Features.CanScanBarcodes) return;

        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "type", "button");
        builder.AddAttribute(2, "class", CssClasses);
        builder.AddAttribute(3, "aria-label", Text);
        builder.AddAttribute(4, "title", Text);
        // The button stays disabled while a scan is outstanding, so a second tap cannot start
        // another scan.
        builder.AddAttribute(5, "disabled", _busy || Disabled);
        builder.AddAttribute(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ScanAsync));
        builder.AddMarkupContent(7, "<span aria-hidden=\"true\">▦</span>");

        if (ShowText)
        {
            builder.OpenElement(8, "span");
            builder.AddContent(9, Text);
            builder.CloseElement();
        }

        builder.CloseElement();
    }

    private async Task ScanAsync()
    {
        _busy = true;
        try
        {
            var text = await Scanner.ScanAsync();
            // A null or blank read is reported to nobody. Anything else is passed on trimmed.
            if (!string.IsNullOrWhiteSpace(text))
            {
                await OnScanned.InvokeAsync(text.Trim());
            }
        }
        finally
        {
            _busy = false;
        }
    }
}
