using Alnotra.Core.Data.Entities;

namespace Alnotra.Admin.Services;

/// <summary>
/// One row of the admin catalogue a Billing ⇒ Currency price can be set for —
/// the <see cref="TargetId"/> → <see cref="SubKey"/> → <see cref="Label"/> of
/// the dropdown. The INR figures shown beside each exist only to seed a
/// currency's first <see cref="CurrencyPrice"/> from the current rate table;
/// once that row is there these sit unused.
/// </summary>
/// <param name="Kind">The product side the price belongs to.</param>
/// <param name="TargetId">The plan or add-on's table id — the row's FK, and the
/// POST's <c>targetId</c>. Zero for a set-level value.</param>
/// <param name="SubKey">Which row among a target's prices — a plan's cycle
/// number, a flat add-on's zero, a tiered add-on's units.</param>
/// <param name="Label">The human text behind both the dropdown and the price
/// list's Target column — exactly the words <see cref="CurrencyPrice.Label"/>
/// records, so that column keeps reading what it always read.</param>
/// <param name="InrAmount">The INR figure to seed a new price's Amount from.</param>
/// <param name="InrUnit">A tiered add-on's per-unit INR figure to seed the new
/// price's UnitAmount from — NULL for any other target.</param>
/// <param name="InrSetupFee">An add-on's setup fee, when it has one — see
/// <see cref="InrUnit"/>.</param>
public sealed record CurrencyTarget(
    CurrencyPriceKind Kind,
    int TargetId,
    int SubKey,
    string Label,
    decimal InrAmount,
    decimal? InrUnit,
    decimal? InrSetupFee);
