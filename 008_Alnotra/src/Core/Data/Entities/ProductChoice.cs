using System.Globalization;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// A product as a picker offers it. A null Id stands for the platform itself.
/// </summary>
public sealed record ProductChoice(short? Id, string Code, string Name)
{
    /// <summary>The value a query names the choice by: the id, or the code when there is none.</summary>
    public string Key => Id?.ToString(CultureInfo.InvariantCulture) ?? Code;
}
