using System.Collections.Generic;

namespace Alnotra.Core.Data.Billing;

/// <summary>
/// The collection policy a tenant actually gets for a product — the tenant's own settings with an optional
/// per-product override applied on top.
/// </summary>
public sealed record EffectiveCollectionPolicy(
    short? ProductId,
    bool AutopayEnabled,
    IReadOnlyList<int> RetryDays,
    decimal RefundApprovalAbove,
    int PaymentLinkValidDays,
    /// <summary>true when a product row's override won over the tenant default for at least one field.</summary>
    bool IsProductOverride);

/// <summary>The raw knobs the resolver merges — either the tenant's own Config or a product's override row.</summary>
public sealed record CollectionPolicyInput(
    bool AutopayEnabled,
    string RetryScheduleDays,
    decimal RefundApprovalAbove,
    int PaymentLinkValidDays);
