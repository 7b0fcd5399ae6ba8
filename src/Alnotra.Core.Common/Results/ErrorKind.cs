namespace Alnotra.Core.Common.Results;

/// <summary>
/// Stable categorization of why an operation failed. Consumers map these
/// to their own response shapes.
/// </summary>
public enum ErrorKind
{
    /// <summary>
    /// Values start at 1, so an unset zero names no failure category.
    /// </summary>
    Validation = 1,
    NotFound = 2,
    Conflict = 3,
    Forbidden = 4,
    Unexpected = 5
}
