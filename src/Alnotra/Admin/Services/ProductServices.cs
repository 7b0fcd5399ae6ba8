/*
 * Immutable records that group one product's features, add-ons, settings and add-on requests into
 * a single value for the admin side.
 */
using Alnotra.Core.Common.Enums;

namespace Alnotra.Admin.Services;

/// <summary>
/// FeatureId and FeatureCode are both nullable, so a setting need not be tied to a feature.
/// </summary>
public sealed record SettingRow(
    int Id,
    string Code,
    string Name,
    string? Description,
    string? GroupName,
    ProductSettingDataType DataType,
    IReadOnlyList<string> Options,
    string? DefaultValue,
    bool IsRequired,
    bool TenantEditable,
    int? FeatureId,
    string? FeatureCode,
    string? ValidationRegex,
    short SortOrder,
    bool IsActive,
    int Values);

public sealed record AddOnRequestRow(
    Guid Id,
    Guid TenantId,
    string TenantName,
    string TenantSlug,
    string AddOn,
    int Quantity,
    int Current,
    string? Note,
    DateTime CreatedAtUtc);

/// <summary>
/// Record equality compares the list members with their own Equals, which for ordinary lists means
/// by reference, not by contents.
/// </summary>
public sealed record ProductServices(
    short ProductId,
    string ProductCode,
    string ProductName,
    IReadOnlyList<FeatureRow> Features,
    IReadOnlyList<AddOnRow> AddOns,
    IReadOnlyList<SettingRow> Settings,
    IReadOnlyList<AddOnRequestRow> Requests);
