using System.Globalization;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Plans;

/// <summary>
/// Workspace billing rules shared by every surface that takes a plan-changing
/// or money-taking action: a role may only change the plan or pay when it
/// holds rights over that action.
/// </summary>
public sealed class WorkspaceBilling
{
    /// <summary>The denial copy shown when a role may not change the plan.</summary>
    public const string ChangeMessage = "Only the owner or finance can change plans.";

    /// <summary>The denial copy shown when a role may not pay an invoice.</summary>
    public const string PayMessage = "Only the owner or finance can pay invoices.";

    /// <summary>Plan-change rights: the workspace owner and Finance.</summary>
    public static bool CanChange(string? role) =>
        role is "owner" or "finance";

    /// <summary>Cancellation is the owner's alone.</summary>
    public static bool CanCancel(string? role) => role == "owner";

    /// <summary>
    /// The idempotency key for paying an invoice, so a repeated request
    /// converges on the same payment session. With a currency and amount
    /// the key adds the currency and the exact pay amount.
    /// </summary>
    public static string PayKey(
        Invoice inv, string? currency = null, decimal? amount = null) =>
        currency is null
            ? $"inv-{inv.Id:N}-{inv.AmountDue.ToString("0.00", CultureInfo.InvariantCulture)}"
            : $"inv-{inv.Id:N}-{currency}-" +
              $"{amount!.Value.ToString("0.00", CultureInfo.InvariantCulture)}";
}
