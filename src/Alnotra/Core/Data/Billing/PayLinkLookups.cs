namespace Alnotra.Core.Data.Billing;

/// <summary>
/// What the public pay page can show for a reference.
/// </summary>
public sealed record ProductPayLinkLookup(
    ProductPayLinkState State,
    ProductPayLink? Link,
    string? Merchant,
    string? ProductName,
    string? BrandColor);

/// <summary>
/// The display result for resolving a referral code at signup: whether the code is
/// usable, and — for UI that wants to acknowledge a valid one — its kind, the
/// referrer it credits, and a human-readable statement of the benefit.
/// </summary>
public sealed record ReferralCodeInfo(
    ReferralCodeKind Kind,
    string Code,
    Guid? PartnerId,
    Guid? ReferrerOrganisationId,
    string? CouponCode,
    string? Benefit);
