using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Plans;

/// <summary>
/// One catalogue setting for one tenant, with the effective value resolved and the feature flag
/// status attached.
/// </summary>
public sealed record ResolvedSetting(
    int Id,
    string Code,
    string Name,
    string? Description,
    string Group,
    ProductSettingDataType Type,
    IReadOnlyList<string> Options,
    string? Value,
    bool IsSet,
    string? DefaultValue,
    bool IsRequired,
    bool TenantEditable,
    string? FeatureCode,
    bool Applies,
    bool HasSecret,
    short SortOrder)
{
    public bool IsSecret => Type == ProductSettingDataType.Password;

    /// <summary>
    /// Only required, applicable settings can be missing; passwords check HasSecret alone, ignoring
    /// Value, while other types treat a null or empty Value as missing.
    /// </summary>
    public bool Missing => IsRequired && Applies
        && (IsSecret ? !HasSecret : string.IsNullOrEmpty(Value));
}
