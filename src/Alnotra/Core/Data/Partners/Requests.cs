using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Partners;

/// <summary>
/// What a partner is onboarded as.
/// </summary>
public sealed record PartnerDetailsInput(string LegalName, string TradeName, string Email, string Phone, string City, string Territory, string Gstin, string Pan, string? ContactName = null);

/// <summary>
/// The terms of a new commission plan, optionally for one product.
/// </summary>
public sealed record CommissionPlanInput(
    string Name,
    short? ProductId,
    CommissionType Type,
    decimal Rate,
    short? DurationMonths,
    decimal? ThenRate = null,
    short? ThenDurationMonths = null);

/// <summary>
/// One field that changed, with its value before and after.
/// </summary>
public sealed record PartnerFieldChange(string Field, string Before, string After);

/// <summary>
/// A partner list query.
/// </summary>
public sealed record PartnerListFilter(PartnerStatus? Status = null, string? Search = null, bool IncludeClosed = false);
