using Alnotra.Core.Common.Enums;

using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Billing;

/// <summary>What the operator supplies to create a code. <paramref name="Value"/> means a percentage for
/// <see cref="CouponDiscountType.Percent"/> and an amount for <see cref="CouponDiscountType.FlatAmount"/>.</summary>
public sealed record CouponInput(
    string Code,
    string Description,
    CouponDiscountType Type,
    decimal Value,
    decimal? MaxDiscount,
    short? ProductId,
    IReadOnlyList<int> PlanIds,
    short AppliesToCycles,
    bool FirstPurchaseOnly,
    int? MaxRedemptions,
    Guid? PartnerId,
    DateTime ValidFromUtc,
    DateTime? ValidToUtc);

/// <summary>One code and what it has cost so far.</summary>
public sealed record CouponRow(Coupon Coupon, string? Product, string? Partner, decimal DiscountGiven, int Workspaces);
