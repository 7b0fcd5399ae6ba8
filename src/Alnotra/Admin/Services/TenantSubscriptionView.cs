using Alnotra.Core.Data.Plans;

namespace Alnotra.Admin.Services;

/// <summary>
/// What the staff portal's tenant page shows of a client's subscription:
/// what they pay (the add-ons) and why it is what it is (the paper trail of
/// that list).
/// </summary>
public sealed record TenantSubscriptionView(TenantAddOns AddOns, IReadOnlyList<AddOnChangeRow> History);
