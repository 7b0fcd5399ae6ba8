using System.Text.Json;
using Microsoft.JSInterop;

namespace Alnotra.Controls.Services;

/// <summary>
/// Save, share, print — behind one seam each, so a host swaps the mechanism
/// without touching a caller.
///
/// <para>Each seam has a <c>No...</c> twin for places with no such
/// capability: callers ask the matching <see cref="IDeviceFeatures" /> flag,
/// and the flag answering no means the button calling this was never drawn,
/// so the exception is a true bug.</para>
/// </summary>
public interface IDocumentPrinter
{
    /// <summary>
    /// Prints rendered PDF bytes, awaiting completion where the platform can
    /// say when that was.
    /// </summary>
    Task PrintPdfAsync(byte[] pdf, string jobName, CancellationToken ct = default);

    /// <summary>
    /// Sends an ESC/POS command stream to a bound receipt printer.
    /// 
    /// <para><paramref name="printerId" /> names the printer; without one,
    /// the printer most recently bound is used.</para>
    /// </summary>
    Task PrintThermalAsync(byte[] escPos, string printerId = null, CancellationToken ct = default);

    /// <summary>
    /// Prints the page itself — the document rendered by the app — through
    /// the operating system's print dialog.
    /// 
    /// <para>Returns whether a dialog was raised. A host that can only print
    /// PDF bytes returns false; callers fall back on <see cref="PrintPdfAsync"/>.</para>
    /// </summary>
    public Task<bool> PrintHtmlAsync(string jobName, string html, CancellationToken ct = default) =>
        Task.FromResult(false);
}

/// <summary>Files and Devices adapters for browsers and hosts without them.</summary>
public sealed class NoDeviceFeatures : IDeviceFeatures
{
    /// <summary>
    /// Every flag is false, so every control gated on these flags, such as the scan button, is not
    /// drawn.
    /// </summary>
    public bool CanScanBarcodes => false;
    public bool CanShareFiles => false;
    public bool CanPrintDocuments => false;
    public bool CanPrintThermal => false;
    public bool IsTouchFirst => false;
}

/// <summary>
/// Each method here is an expression-bodied throw rather than an async method, so the exception is
/// raised at the call itself and not through a faulted task.
/// </summary>
public sealed class NoBarcodeScanner : IBarcodeScanner
{
    public Task<string> ScanAsync(CancellationToken ct = default) =>
        throw new NotSupportedException(
            "This device has no barcode scanner. Check IDeviceFeatures.CanScanBarcodes first.");
}

public sealed class NoFileShare : IFileShare
{
    public Task ShareAsync(string fileName, byte[] content, string contentType, string title = null, CancellationToken ct = default) =>
        throw new NotSupportedException(
            "Sharing is not available here. Check IDeviceFeatures.CanShareFiles first.");
}

/// <summary>
/// PrintHtmlAsync is not overridden, so this printer gets the interface default and answers false.
/// </summary>
public sealed class NoDocumentPrinter : IDocumentPrinter
{
    public Task PrintPdfAsync(byte[] pdf, string jobName, CancellationToken ct = default) =>
        throw new NotSupportedException(
            "Printing is not available here. Check IDeviceFeatures.CanPrintDocuments first.");

    public Task PrintThermalAsync(byte[] escPos, string printerId = null, CancellationToken ct = default) =>
        throw new NotSupportedException(
            "Thermal printing is not available here. Check IDeviceFeatures.CanPrintThermal first.");
}

/// <summary>In-memory drafts: process lifetime. <see cref="IDraftStore" /></summary>
public sealed class InMemoryDraftStore : IDraftStore
{
    /// <summary>
    /// Keys compare by exact characters, so "A" and "a" are separate drafts. Contents last only as
    /// long as the process.
    /// </summary>
    private readonly System.Collections.Concurrent.ConcurrentDictionary<string, string> _drafts =
        new(StringComparer.Ordinal);

    public Task SaveAsync(string key, string json, CancellationToken ct = default)
    {
        // A save replaces any earlier draft under the same key.
        _drafts[key] = json;
        return Task.CompletedTask;
    }

    public Task<string> LoadAsync(string key, CancellationToken ct = default) =>
        Task.FromResult(_drafts.TryGetValue(key, out var d) ? d : null);

    public Task DeleteAsync(string key, CancellationToken ct = default)
    {
        // Deleting a key that is absent is a no-op.
        _drafts.TryRemove(key, out _);
        return Task.CompletedTask;
    }
}
