/*
 * Immutable setting definition with a declared data type; other optional arguments default to
 * null, while Required and TenantEditable default to false.
 */
using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Plans;

public sealed record SettingDefinition(
    string Code,
    string Name,
    ProductSettingDataType Type,
    string? Description = null,
    string? Group = null,
    IReadOnlyList<string>? Options = null,
    string? Default = null,
    bool Required = false,
    bool TenantEditable = false,
    string? Feature = null,
    string? ValidationRegex = null,
    short? SortOrder = null);
