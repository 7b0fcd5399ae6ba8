namespace Alnotra.Admin.Services;

/// <summary>One page of a listing that may run long.</summary>
public sealed record Paged<T>(IReadOnlyList<T> Items, int Total, int Page, int PageSize);

/// <summary>The one return-shape for every staff write that has nothing to
/// hand back but a verdict.</summary>
public sealed record ActionResult(bool Ok, string? Error = null, string? Message = null)
{
    /// <summary>
    /// Done leaves Error null and Fail leaves Message null, so Ok says which one to read.
    /// </summary>
    public static ActionResult Done(string message) => new(true, Message: message);
    public static ActionResult Fail(string error) => new(false, error);
}
