namespace Alnotra.Controls.Services;

/// <summary>One hot key: what it does, and which key combination runs it.</summary>
/// <param name="Keys">The combination — "F5", "ctrl+s", "ctrl+shift+enter", "escape". Case-insensitive;
///   <c>ctrl</c>/<c>control</c>/<c>meta</c>/<c>command</c>/<c>cmd</c> all mean the Ctrl key,
///   <c>alt</c>/<c>option</c> mean the Alt key, and the key part is anything the browser sends as
///   <c>KeyboardEventArgs.Key</c>.</param>
public sealed record HotKey(string Keys, Func<Task> Action)
{
    /// <summary>
    /// The keys, lower-cased, modifiers in a fixed order — <c>ctrl</c>, <c>alt</c>, <c>shift</c>
    /// — then the key. This is both the index key and what gets matched against the browser's
    /// event.
    /// </summary>
    public string Combo { get; } = Normalize(Keys);

    /// <summary>The canonical form of a key expression — <c>ctrl+shift+enter</c>, never
    /// <c>shift+control+return</c>. Throws for an empty name or a modifier with no key after it.</summary>
    public static string Normalize(string keys)
    {
        // Null, empty and all-whitespace input are all rejected before any parsing.
        ArgumentException.ThrowIfNullOrWhiteSpace(keys);

        var ctrl = false;
        var alt = false;
        var shift = false;
        string? key = null;

        // Empty parts are dropped and parts are trimmed, so " ctrl + s " and "ctrl++s" both
        // normalize to "ctrl+s".
        foreach (var raw in keys.Split('+', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
        {
            switch (raw.ToLowerInvariant())
            {
                // Several platform names fold into one modifier, so "cmd+s" and "ctrl+s" are the
                // same combo.
                case "ctrl" or "control" or "meta" or "command" or "cmd": ctrl = true; break;
                case "alt" or "option": alt = true; break;
                case "shift": shift = true; break;
                // Short aliases become one canonical key name, so "esc" and "escape" give the same
                // combo.
                case "esc": key = "escape"; break;
                case "del": key = "delete"; break;
                case "ins": key = "insert"; break;
                case "return": key = "enter"; break;
                // When several non-modifier parts appear, the last one wins: "a+b" normalizes to
                // "b".
                default: key = raw.ToLowerInvariant(); break;
            }
        }

        if (key is null)
        {
            throw new ArgumentException($"'{keys}' names no key, only modifiers.", nameof(keys));
        }

        // The fixed order makes "shift+ctrl+s" and "ctrl+shift+s" the same string.
        return (ctrl ? "ctrl+" : "")
             + (alt ? "alt+" : "")
             + (shift ? "shift+" : "")
             + key;
    }
}
