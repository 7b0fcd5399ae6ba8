namespace Alnotra.Core.Common.Results;

using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;

/// <summary>
/// The outcome of an operation that hands nothing back: success, or an <see cref="Error"/>.
/// A returned <see cref="Error"/> converts to a failed result, so a method can simply
/// <c>return Error.Validation(...)</c>.
/// </summary>
public class Result
{
    /// <summary>Success is the absence of an error; there is no third state.</summary>
    [JsonConstructor]
    public Result(Error? error) => Error = error;

    [MemberNotNullWhen(false, nameof(Error))]
    public bool IsSuccess => Error is null;

    /// <summary>Null on success.</summary>
    public Error? Error { get; }

    public static Result Success() => new(null);

    public static Result Failure(Error error) => new(error);

    public static implicit operator Result(Error error) => new(error);
}

/// <summary>
/// The outcome of an operation that hands back a value: the value on success, or an
/// <see cref="Results.Error"/>. Both a value and an error convert implicitly, so a method returns
/// either as it stands.
/// </summary>
public sealed class Result<T> : Result
{
    /// <summary>On failure the value is left at its default and is not read.</summary>
    [JsonConstructor]
    public Result(T? value, Error? error) : base(error) => Value = error is null ? value : default;

    /// <summary>The value on success; default on failure.</summary>
    public T? Value { get; }

    public static implicit operator Result<T>(T value) => new(value, null);

    public static implicit operator Result<T>(Error error) => new(default, error);
}
