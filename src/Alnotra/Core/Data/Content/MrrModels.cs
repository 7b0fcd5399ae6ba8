/*
 * Immutable data records for subscriptions, their changes, plan prices and discounts, with no
 * behaviour of their own; changes and discounts link to a subscription by SubscriptionId.
 */
using Alnotra.Core.Common.Enums;
using System;

namespace Alnotra.Core.Data.Content
{
	public sealed record MrrSubscription(
		Guid SubscriptionId,
		Guid TenantId,
		DateOnly? TrialEndsOn,
		int? Quantity = null
	);

	public sealed record MrrChange(
		Guid SubscriptionId,
		SubscriptionChangeType Type,
		int? ToPlanId,
		int? ToPlanPriceId,
		DateOnly EffectiveOn,              // De ingangsdatum van de wijziging
		DateTime ChangedAtUtc,
		long Id,
		int? Quantity = null,
		int? AddOnId = null,
		int? AddOnQuantity = null
	);

	public sealed record MrrPrice(int Id, int PlanId, decimal Monthly);

	/// <summary>
	/// Holds both Percent and MonthlyAmount; nothing here checks that they agree or that From
	/// precedes To.
	/// </summary>
	public sealed record MrrDiscount(
		Guid SubscriptionId,
		DateOnly From,
		DateOnly To,
		decimal Percent,
		decimal MonthlyAmount
	);

}
