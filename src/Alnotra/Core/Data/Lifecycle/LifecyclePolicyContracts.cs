using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Alnotra.Core.Data.Lifecycle;


/// <summary>One product's effective policy, and where it came from.</summary>
/// <param name="ProductId"><c>null</c> for the default row — the console's one editable row.</param>
/// <param name="HasOwnRow">False when <see cref="Effective"/> is the default row's values for a product with no row of
/// its own — the console renders these as inherited, not saved: editing one writes its own row.</param>
/// <param name="TrialPlanName">Resolved for display — the FK alone tells an operator nothing.</param>
public sealed record PolicyRow(short? ProductId, string? ProductName, bool HasOwnRow,
    LifecyclePolicy Effective, string? TrialPlanName);

/// <summary>
/// Edit payload for one policy row. It carries no product id, so the caller must identify the
/// target row separately. Weights are bytes, so each is limited to 0–255. The day and hour fields
/// are shorts.
/// </summary>
public sealed record PolicyInput(
    int? TrialPlanId, bool AutoStartTrial, string TrialReminderDays, TrialExpiryAction TrialExpiryAction,
    bool SelfServeCheckout, short RetentionHoldDays, short ExportLinkDays, short ProductExportWaitHours,
    byte PaidInvoiceWeight, byte UsersInvitedWeight);

/// <summary>
/// The operator's editing surface for <c>LifecyclePolicy</c>. A shell's "Lifecycle policies" page is this service's
/// client — it never reads or writes the table itself.
/// </summary>
public sealed class LifecyclePolicyService
{
    /// <summary>A reminder sent past the end of the grace period sells nothing — its CTA is a dead end.</summary>
    public const int MaxReminderDay = 60;

    private readonly IOpsGateway _gw;

    public LifecyclePolicyService(IOpsGateway gw) { _gw = gw; }

    /// <summary>Every product with any tenancy, alphabetical, with its effective policy — the default row first.</summary>
    public Task<IReadOnlyList<PolicyRow>> ListAsync(CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<PolicyRow>>("LifecyclePolicyService.ListAsync", false, Array.Empty<object>(), ct);


}
