namespace Alnotra.Core.Data.Plans;

/// <summary>
/// The steward's read of the census: which modules exist and how they depend
/// on each other.
/// </summary>
public sealed record ModuleRow(
    int Id,
    string Code,
    string Name,
    string? Description,
    short SortOrder,
    bool IsActive,
    IReadOnlyList<string> DependsOn,
    IReadOnlyList<string> Features);

/// <summary>
/// A module that needs another; <see cref="Message"/> names the gap.
/// </summary>
public sealed record ModuleProblem(
    string Module, string ModuleName, string Needs, string NeedsName)
{
    /// <summary>
    /// Uses display names, not codes: ModuleName "Reports" with NeedsName "Export" reads "Reports
    /// needs Export." Module and Needs keep the codes for matching.
    /// </summary>
    public string Message => $"{ModuleName} needs {NeedsName}.";
}

/// <summary>
/// What the steward says about a module.
/// </summary>
public sealed record ModuleInput(
    string Code,
    string Name,
    string? Description = null,
    short SortOrder = 0,
    bool IsActive = true,
    IReadOnlyList<string>? DependsOn = null);
