using System;
using System.Collections.Generic;
using System.Linq;

namespace Alnotra.Messaging.Notifications;

/// <summary>
/// The normalized channel type of every notification request. Named constants (not an enum)
/// so that every check references these same values — one shared definition, no stray string
/// literal anywhere.
/// </summary>
public static class NotificationChannels
{
    /// <summary>
    /// These exact spellings are what Normalize returns and what callers persist. Every lookup
    /// against them is case-insensitive, and Normalize returns unknown values unchanged.
    /// </summary>
    public const string Sms = "SMS";
    public const string WhatsApp = "WhatsApp";
    public const string Email = "Email";
    public const string Push = "Push";
    public const string InApp = "InApp";

    /// <summary>
    /// Every supported channel — <c>NotificationChannels</c> is the single shared definition
    /// rather than a stray string literal repeated elsewhere.
    /// </summary>
    public static readonly IReadOnlySet<string> All = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
    {
        Sms,
        WhatsApp,
        Email,
        Push,
        InApp,
    };

    /// <summary>
    /// Null is never valid, but any casing of a listed channel is.
    /// </summary>
    public static bool IsValid(string? value) => value is not null && All.Contains(value);

    /// <summary>
    /// Also matches "inapp" or "INAPP", so callers need not normalize first.
    /// </summary>
    public static bool IsInAppChannel(string channel)
        => string.Equals(channel, InApp, StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Case-normalizes a channel reference equal to one of <see cref="All"/> to that same
    /// shared constant instance — so callers persisting a channel value persist <c>"WhatsApp"</c>,
    /// never an equally-matching but differently-cased string.
    /// </summary>
    public static string Normalize(string value)
        => All.FirstOrDefault(v => string.Equals(v, value, StringComparison.OrdinalIgnoreCase)) ?? value;

    /// <summary>
    /// Case-insensitive like IsInAppChannel, so "email" counts as the Email channel.
    /// </summary>
    public static bool IsEmailChannel(string channel)
        => string.Equals(channel, Email, StringComparison.OrdinalIgnoreCase);
}
