using System;
using System.Collections.Generic;
using System.Linq;

namespace Alnotra.Messaging.Notifications;

/// <summary>
/// The category type of every notification request. Named constants (not an enum) so that every
/// check references these same values — one shared definition, no stray string literal anywhere.
/// </summary>
public static class NotificationCategories
{
    /// <summary>
    /// Transactional notices (approvals, confirmations).
    /// </summary>
    public const string Transactional = "Transactional";
    /// <summary>
    /// Marketing notices — see <see cref="Transactional"/> for the counterpart.
    /// </summary>
    public const string Marketing = "Marketing";

    /// <summary>
    /// Every supported category — <c>NotificationCategories</c> is the single shared definition
    /// rather than a stray string literal repeated elsewhere.
    /// </summary>
    public static readonly IReadOnlySet<string> All = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
    {
        Transactional,
        Marketing,
    };

    /// <summary>
    /// Null is never valid, but any casing of Transactional or Marketing is. Normalize returns the
    /// listed spelling for either, passes null through as null and returns any other value
    /// unchanged, so Normalize alone does not reject unknown categories.
    /// </summary>
    public static bool IsValid(string? value) => value is not null && All.Contains(value);

    /// <summary>
    /// Case-normalizes a category reference equal to one of <see cref="All"/> to that same
    /// shared constant instance — so <c>"Marketing"</c> is persisted, not an equally-matching
    /// but differently-cased string.
    /// </summary>
    public static string Normalize(string? value)
        => value is null
            ? value!
            : All.FirstOrDefault(v => string.Equals(v, value, StringComparison.OrdinalIgnoreCase)) ?? value;
}
