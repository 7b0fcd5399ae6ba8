using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace Alnotra.Ui;

/// <summary>
/// A deliberately small Markdown renderer for help and announcements.
///
/// Help text still crosses an organisational boundary (a document written one place, displayed
/// another), so it is treated as untrusted. This escapes every input character first and only then
/// applies a fixed, known-good set of rules. The rendered document can never contain a tag the
/// author typed; the worst it can produce is plain text with the original symbols.
/// </summary>
public static partial class SafeMarkdown
{
    /// <summary>Renders markdown to an HTML string safe to inject with <c>MarkupString</c>.</summary>
    public static string ToHtml(string? markdown)
    {
        if (string.IsNullOrWhiteSpace(markdown)) return "";
        var sb = new StringBuilder();
        string[] lines = (markdown ?? "").Replace("\r\n", "\n").Split('\n');

        List<string> para = [];
        string? list = null;
        void FlushPara()
        {
            if (para.Count == 0) return;
            sb.Append("<p>").Append(Inline(string.Join(' ', para))).Append("</p>\n");
            para.Clear();
        }
        void CloseList()
        {
            if (list is null) return;
            sb.Append("</").Append(list).Append(">\n");
            list = null;
        }

        bool inCode = false;
        foreach (string raw in lines)
        {
            string line = raw.TrimEnd();

            // Fenced code is copied through verbatim (still escaped) — inline rules must not run on it.
            if (line.TrimStart().StartsWith("```", StringComparison.Ordinal))
            {
                FlushPara();
                CloseList();
                sb.Append(inCode ? "</code></pre>\n" : "<pre><code>");
                inCode = !inCode;
                continue;
            }
            if (inCode)
            {
                sb.Append(WebUtility.HtmlEncode(raw)).Append('\n');
                continue;
            }

            if (line.Length == 0)
            {
                FlushPara();
                CloseList();
                continue;
            }

            Match heading = HeadingPattern().Match(line);
            if (heading.Success)
            {
                FlushPara();
                CloseList();
                int n = Math.Min(4, heading.Groups[1].Length + 1); // # → h2 … keep below the page title
                sb.Append("<h").Append(n).Append('>')
                  .Append(Inline(heading.Groups[2].Value))
                  .Append("</h").Append(n).Append(">\n");
                continue;
            }

            Match bullet = BulletPattern().Match(line);
            Match number = NumberPattern().Match(line);
            if (bullet.Success || number.Success)
            {
                FlushPara();
                string want = bullet.Success ? "ul" : "ol";
                if (list != want)
                {
                    CloseList();
                    sb.Append('<').Append(want).Append(">\n");
                    list = want;
                }
                sb.Append("<li>").Append(Inline((bullet.Success ? bullet : number).Groups[1].Value)).Append("</li>\n");
                continue;
            }

            CloseList();
            para.Add(line.Trim());
        }

        if (inCode) sb.Append("</code></pre>\n"); // unterminated fence still renders, just visibly
        FlushPara();
        CloseList();
        return sb.ToString();
    }

    /// <summary>Escapes the text, then applies the inline rules to the escaped result.</summary>
    private static string Inline(string text)
    {
        string s = WebUtility.HtmlEncode(text);

        s = CodePattern().Replace(s, "<code>$1</code>");

        // Only http(s), root-relative and mailto links survive; anything else (javascript:, data:)
        // renders as plain text. The href comes from encoded input, so it cannot break out either.
        s = LinkPattern().Replace(s, m =>
        {
            string href = WebUtility.HtmlDecode(m.Groups[2].Value); // undo the encoder, to VALIDATE the URL itself
            bool safe = href.StartsWith("https://", StringComparison.OrdinalIgnoreCase)
                     || href.StartsWith("http://", StringComparison.OrdinalIgnoreCase)
                     || (href.StartsWith('/') && !href.StartsWith("//", StringComparison.Ordinal))
                     || (href.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase) && href.Length > 8);
            return safe
                ? $"<a href=\"{WebUtility.HtmlEncode(href)}\" rel=\"noopener\">{m.Groups[1].Value}</a>"
                : m.Groups[1].Value;
        });

        s = BoldPattern().Replace(s, "<strong>$1</strong>");
        s = ItalicPattern().Replace(s, "<em>$1</em>");
        return s;
    }

    [GeneratedRegex(@"^(#{1,3})\s+(.+)$")] private static partial Regex HeadingPattern();
    [GeneratedRegex(@"^\s*[-*]\s+(.+)$")] private static partial Regex BulletPattern();
    [GeneratedRegex(@"^\s*\d+[.)]\s+(.+)$")] private static partial Regex NumberPattern();
    [GeneratedRegex(@"`([^`]+)`")] private static partial Regex CodePattern();
    [GeneratedRegex(@"\[([^\]]+)\]\(([^)\s]+)\)")] private static partial Regex LinkPattern();
    [GeneratedRegex(@"\*\*([^*]+)\*\*")] private static partial Regex BoldPattern();
    [GeneratedRegex(@"(?<![*\w])\*([^*]+)\*(?!\*)")] private static partial Regex ItalicPattern();
}
