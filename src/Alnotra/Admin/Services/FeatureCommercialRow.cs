using Alnotra.Core.Common.Enums;

namespace Alnotra.Admin.Services;

/// <summary>A feature with its commercial bits surfaced — what it gates
/// and how much grace it runs.</summary>
public sealed record FeatureCommercialRow(int Id, string Code, string? Name,
    FeatureType Type, int? ModuleId, short? GraceDays);
