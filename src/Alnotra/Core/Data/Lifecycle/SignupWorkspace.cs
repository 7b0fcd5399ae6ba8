namespace Alnotra.Core.Data.Lifecycle;

/// <summary>
/// The signup workspace step's input.
/// </summary>
public sealed record SignupWorkspace(
    string WorkspaceName,
    string Slug,
    int? Size,
    string TimeZone = null,
    string Locale = null);
