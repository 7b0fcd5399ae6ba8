using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Primitives;
using Microsoft.JSInterop;
using Alnotra.Ops.Client;
using System.Net;
using System.Text.Json;

namespace Alnotra.Ops.Ui.Services;

/// <summary>Carries a form a screen has just submitted, from the script that caught it to the
/// component that renders it.</summary>
///
/// <remarks>
/// <para>The posted fields and files are stored as the current form and bound into the tracked
/// screens through <see cref="FormBinder"/>.</para>
/// </remarks>
public static class FormBus
{
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    /// <summary>The form being rendered for, or none.</summary>
    public static IFormCollection? Current { get; private set; }

    /// <summary>Clears the form, so a page cannot read a form that was never its own.</summary>
    public static void Clear() => Current = null;

    /// <summary>Receives the form the script serialised — JSON, the fields and the files together,
    /// with each file as base64.</summary>
    [JSInvokable]
    public static void CaptureForm(string payload)
    {
        // Web defaults match the camelCase property names without regard to case. A JSON null
        // leaves Current as it was.
        var form = JsonSerializer.Deserialize<Posted>(payload, Json);
        if (form is null)
        {
            return;
        }
        // Field names ignore case, like the binder's lookups. Two names differing only in case
        // make ToDictionary throw.
        var values = form.Fields.ToDictionary(
            kv => kv.Key,
            kv => new StringValues(kv.Value),
            StringComparer.OrdinalIgnoreCase);
        var files = new FormFileCollection();
        // A missing file list counts as none.
        foreach (var f in form.Files ?? [])
        {
            try
            {
                files.Add(new FormFile(f.Name, f.FileName, f.ContentType, Convert.FromBase64String(f.Base64)));
            }
            catch (FormatException)
            {
                // A file that would not decode is a file not uploaded; the fields still are.
            }
        }
        // Current is set before binding, so anything reading FormBus.Current during binding sees
        // this form.
        Current = new FormCollection(values, files);
        FormBinder.Bind(Current);
    }

    /// <summary>Answers a lookup the script makes with the app's own API client, so the request
    /// carries the session.</summary>
    [JSInvokable("Lookup")]
    public static async Task<string?> LookupAsync(string url)
    {
        try
        {
            // Only an API error becomes null for the script. Any other exception, including one
            // from an unstarted host, reaches the caller.
            return await AppHost.Services.GetRequiredService<OpsWeb>().JsonAsync(url);
        }
        catch (Contracts.OpsApiException)
        {
            return null;
        }
    }

    /// <summary>Hands a form that posts somewhere other than this app — a payment gateway — to the
    /// platform, built as a page of its own that submits itself on load.</summary>
    [JSInvokable("PostExternal")]
    public static async Task PostExternalAsync(string payload)
    {
        var form = JsonSerializer.Deserialize<Posted>(payload, Json);
        // Without an action there is nowhere to post, so nothing opens.
        if (form?.Action is not { } action)
        {
            return;
        }
        // Each value of a repeated name becomes its own hidden input. Names and values are
        // HTML-encoded so a quote cannot end the attribute.
        var fields = string.Concat(form.Fields.SelectMany(kv => kv.Value.Select(v =>
            $"<input type=\"hidden\" name=\"{WebUtility.HtmlEncode(kv.Key)}\" value=\"{WebUtility.HtmlEncode(v)}\">")));
        var page = $"<!doctype html><html><head><meta name=\"viewport\" content=\"width=device-width, initial-scale=1\"></head>" +
            $"<body onload=\"document.forms[0].submit()\" style=\"font-family:sans-serif;color:#555;text-align:center;padding-top:40vh\">Opening the secure payment page…" +
            $"<form method=\"post\" action=\"{WebUtility.HtmlEncode(action)}\">{fields}</form></body></html>";
        // The page's onload submits document.forms[0], which is the only form it holds.
        await AppHost.Services.GetRequiredService<IAppPlatform>().OpenCheckoutAsync(action, page);
    }

    private sealed record Posted(string Action, Dictionary<string, string[]> Fields, List<PostedFile>? Files);
    private sealed record PostedFile(string Name, string FileName, string ContentType, string Base64);
}
