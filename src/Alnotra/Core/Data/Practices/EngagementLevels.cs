namespace Alnotra.Core.Data.Practices;

using Alnotra.Core.Data;
using Alnotra.Core.Data.Entities;

/// <summary>One level as handed in for registration — display names and the permission set granted at that level.</summary>
public sealed record EngagementLevelInput(string Code, string Name, string NameHi, string Description, string DescriptionHi,
    int SortOrder, bool IsDefault, IReadOnlyList<string> Permissions);

/// <summary>An engagement level as a port reads it.</summary>
public sealed record EngagementLevelView(string Code, string Name, string NameHi, string Description, string DescriptionHi,
    int SortOrder, bool IsDefault, IReadOnlyList<string> Permissions);

/// <summary>Summary of a level registration for a product: counts of added, updated, deactivated and active levels.</summary>
public sealed record RegisterLevelsResult(string Product, int Added, int Updated, int Deactivated, int Active);
