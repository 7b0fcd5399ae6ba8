/*
 * Carries a console action's outcome: Done builds a success with only a message, Fail a failure
 * with an error and, optionally, messages keyed by field name.
 */
namespace Alnotra.Console.Services;

/// <summary>The outcome of a console action: success with a message, or an
/// error with optional per-field messages.</summary>
public sealed record ActionResult(bool Ok, string? Error = null, string? Message = null,
    IReadOnlyDictionary<string, string>? Fields = null)
{
    public static ActionResult Done(string message) => new(true, Message: message);
    public static ActionResult Fail(string error, IReadOnlyDictionary<string, string>? fields = null)
        => new(false, error, Fields: fields);
}
