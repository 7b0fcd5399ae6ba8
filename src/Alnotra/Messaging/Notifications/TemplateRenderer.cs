using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace Alnotra.Messaging.Notifications;

/// <summary>
/// Renders transactional notification templates. Templates carry <c>{{token}}</c> slots;
/// the encoding decides whether substituted values are HTML-encoded, and
/// <c>ApplyChannelLimit</c> applies a per-channel size limit — missing tokens stay
/// unresolved visibly rather than dropping silently.
/// </summary>
public static class TemplateRenderer
{
    /// <summary>
    /// Matches {{name}} with optional inner spaces, e.g. "{{ name }}". Names are word characters
    /// only, so "{{first-name}}" is never a token. A match running past one second throws
    /// RegexMatchTimeoutException.
    /// </summary>
    private static readonly Regex TokenPattern = new(
        @"\{\{\s*(\w+)\s*\}\}",
        RegexOptions.Compiled | RegexOptions.CultureInvariant,
        TimeSpan.FromSeconds(1));

    /// <summary>
    /// Renders <paramref name="template"/> with the given tokens, returning the rendered
    /// text and the distinct list of token names that had no supplied value (those
    /// are left unchanged as <c>{{name}}</c> in the output). Callers decide policy, but a
    /// value the caller didn't supply is never substituted. Matching follows the token
    /// dictionary's comparer; unused supplied tokens are ignored.
    /// </summary>
    public static string Render(
        string template,
        IReadOnlyDictionary<string, string> tokens,
        out IReadOnlyList<string> unresolvedTokens) =>
        Render(template, tokens, TokenEncoding.None, out unresolvedTokens);

    /// <summary>
    /// Renders <paramref name="template"/> with an explicit <paramref name="encoding"/>
    /// contract; the rest is identical to the overload above.
    /// </summary>
    public static string Render(
        string template,
        IReadOnlyDictionary<string, string> tokens,
        TokenEncoding encoding,
        out IReadOnlyList<string> unresolvedTokens)
    {
        // Null tokens throw even when the template is empty. An empty or null template renders as
        // an empty string with no unresolved tokens.
        ArgumentNullException.ThrowIfNull(tokens);
        if (string.IsNullOrEmpty(template))
        {
            unresolvedTokens = Array.Empty<string>();
            return string.Empty;
        }

        var unresolved = new List<string>();
        var rendered = TokenPattern.Replace(template, match =>
        {
            var name = match.Groups[1].Value;
            // The lookup uses the dictionary's own comparer, and a null value renders as empty.
            // Only substituted values are encoded, never the template text.
            if (tokens.TryGetValue(name, out var value))
            {
                return Escape(value ?? string.Empty, encoding);
            }

            unresolved.Add(name);
            // The whole original match, inner spaces included, stays in the output so a missing
            // token is visible.
            return match.Value;
        });

        // Duplicates collapse case-insensitively whatever comparer the dictionary uses, so "Name"
        // and "name" both missing report once.
        unresolvedTokens = unresolved.Distinct(StringComparer.OrdinalIgnoreCase).ToList();
        return rendered;
    }

    /// <summary>Convenience overload that renders without encoding and discards the
    /// unresolved-token list.</summary>
    public static string Render(string template, IReadOnlyDictionary<string, string> tokens)
        => Render(template, tokens, TokenEncoding.None, out _);

    /// <summary>Convenience overload that renders with an explicit encoding and discards the
    /// unresolved-token list.</summary>
    public static string Render(string template, IReadOnlyDictionary<string, string> tokens, TokenEncoding encoding)
        => Render(template, tokens, encoding, out _);

    /// <summary>
    /// Only Html encodes; every other TokenEncoding value passes the text through.
    /// </summary>
    private static string Escape(string value, TokenEncoding encoding) => encoding switch
    {
        TokenEncoding.Html => WebUtility.HtmlEncode(value),
        _ => value,
    };

    /// <summary>
    /// Lists the distinct token names referenced by <paramref name="template"/> in
    /// first-occurrence order (duplicates collapsed), for validating that an enqueue
    /// supplies every token a template needs.
    /// </summary>
    public static IReadOnlyList<string> ExtractTokens(string? template)
    {
        if (string.IsNullOrEmpty(template)) return Array.Empty<string>();
        return TokenPattern.Matches(template)
            .Select(m => m.Groups[1].Value)
            .Distinct(StringComparer.OrdinalIgnoreCase)
            .ToList();
    }

    /// <summary>
    /// Creates a case-insensitive token bag so producers need not guess each template's
    /// exact casing.
    /// </summary>
    public static Dictionary<string, string> CreateTokenBag()
        => new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Truncates rendered notification text to a channel's known cap (SMS 320, WhatsApp 1024,
    /// Push 512, InApp 1000, otherwise 10000), setting <paramref name="wasTruncated"/> when it
    /// cuts and marking the cut with an ellipsis; text under the cap is returned unchanged.
    /// </summary>
    public static string ApplyChannelLimit(string body, string channel, out bool wasTruncated)
        => ApplyChannelLimit(body, channel, TokenEncoding.None, out wasTruncated);

    /// <summary>
    /// Truncates <paramref name="body"/> to a channel's known cap, additionally backing off a
    /// cut that would land inside an HTML entity under <see cref="TokenEncoding.Html"/>.
    /// </summary>
    public static string ApplyChannelLimit(string body, string channel, TokenEncoding encoding, out bool wasTruncated)
    {
        // Length counts UTF-16 chars. Email and unknown channels get the 10,000 fallback.
        var maxChars =
            string.Equals(channel, NotificationChannels.Sms, StringComparison.OrdinalIgnoreCase) ? 320
            : string.Equals(channel, NotificationChannels.WhatsApp, StringComparison.OrdinalIgnoreCase) ? 1024
            : string.Equals(channel, NotificationChannels.Push, StringComparison.OrdinalIgnoreCase) ? 512
            : string.Equals(channel, NotificationChannels.InApp, StringComparison.OrdinalIgnoreCase) ? 1000
            : 10_000;

        if (body.Length <= maxChars)
        {
            wasTruncated = false;
            return body;
        }

        // A truncated result is exactly maxChars long. For example, a 400-char SMS becomes 319
        // chars plus '…' = 320. The Html back-off can make it shorter.
        wasTruncated = true;
        var cutPoint = maxChars - 1; // leave room for the ellipsis
        if (encoding == TokenEncoding.Html)
        {
            cutPoint = BackOffPartialEntity(body, cutPoint);
        }
        var builder = new StringBuilder(maxChars);
        builder.Append(body.AsSpan(0, cutPoint));
        builder.Append('…');
        return builder.ToString();
    }

    private static int BackOffPartialEntity(string body, int cut)
    {
        // Looks back at most 32 chars before the cut, and whichever of ';' or '&' is nearest
        // decides. For "a &amp; b" cut just after "&am", '&' is found first and the cut moves
        // before it. With no hit in the window, the cut stays.
        var earliest = Math.Max(0, cut - 32);
        for (var index = cut - 1; index >= earliest; index--)
        {
            if (body[index] == ';')
            {
                return cut; // already past at least one complete entity — safe to cut here
            }

            if (body[index] == '&')
            {
                return index; // almost certainly mid-entity — retreat to just before it
            }
        }

        return cut;
    }

}
