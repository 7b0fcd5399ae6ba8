using Alnotra.Core.Common.Enums;

namespace Alnotra.Admin.Services;

/// <summary>
/// One row of a tenant's subscription paper trail — an add-on take-on or
/// withdrawal plus the quote note the deal was closed on. Read-side only: it
/// carries no service method and no persistence.
/// </summary>
public sealed record AddOnChangeRow(SubscriptionChangeType Type, string AddOn, int? Quantity, DateOnly EffectiveOn,
    decimal? Charged, string? Note, DateTime AtUtc);
