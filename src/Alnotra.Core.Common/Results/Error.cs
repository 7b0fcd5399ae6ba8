namespace Alnotra.Core.Common.Results;

using System.Text.Json.Serialization;

/// <summary>
/// Why an operation failed: a stable category, a stable machine code ("pin.zip") and a sentence
/// a person can read. Errors are values, returned inside a <see cref="Result"/> rather than thrown,
/// and cross the gateway as JSON.
/// </summary>
public sealed record Error
{
    [JsonConstructor]
    public Error(ErrorKind kind, string code, string message)
    {
        Kind = kind;
        Code = code;
        Message = message;
    }

    public ErrorKind Kind { get; }

    /// <summary>Dotted lower-case code, e.g. "settlement.empty"; callers branch on this, never on the message.</summary>
    public string Code { get; }

    /// <summary>Shown to the user as it stands.</summary>
    public string Message { get; }

    /// <summary>The input was wrong; the user can fix it and try again.</summary>
    public static Error Validation(string code, string message) => new(ErrorKind.Validation, code, message);
}
