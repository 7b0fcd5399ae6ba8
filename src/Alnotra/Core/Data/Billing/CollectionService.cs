using System.Globalization;

using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Billing;

/// <summary>Collection policy — how overdue invoices are escalated, and what escalation does to the tenant.
/// A tenant whose money is overdue gets, in order: a reminder, a final notice, then the workspace turns read-only.</summary>
public sealed class CollectionService
{
    /// <summary>Event code the escalation stamps on a tenant.</summary>
    public const string ReadOnlyEvent = "tenant.read_only";

    public const string ReadOnlyTemplate = "WorkspaceReadOnlyUnpaid";
    public const string SuspendedTemplate = "WorkspaceSuspendedUnpaid";

    /// <summary>The money still owed on <paramref name="inv"/> in its settlement currency, in INR.</summary>
    /// <param name="foreignAmount">The foreign balance outstanding; the remainder is the committed INR balance.</param>
    /// <remarks>
    /// <para>The INR figure is fixed by the rate locked on the invoice, not by today's rate. Any foreign amount
    /// beyond what the customer owed is <b>converted at that locked rate</b> and added to the INR amount due;
    /// a smaller foreign amount is converted at the same rate and capped at the INR amount due.</para>
    /// <para>The foreign amount is compared against what the customer <b>owed</b> in the foreign currency.</para>
    /// </remarks>
    public static decimal InrFor(Invoice inv, decimal foreignAmount)
    {
        // With no locked rate, an underpayment converts to zero and an overpayment adds nothing to
        // the INR due.
        var rate = inv.FxRate ?? 0;
        // With no foreign balance, every non-negative amount takes the overpayment branch.
        var foreignDue = InvoiceService.ForeignDue(inv) ?? 0;

        // Exactly meeting the foreign balance takes the first branch and yields the full INR due.
        // Example: with 100 owed at rate 83.25 and 8325.00 due, paying 110 gives 8325.00 + 832.50
        // = 9157.50, and paying 50 gives 4162.50. Results round to two places, midpoints away from
        // zero.
        return foreignAmount >= foreignDue
            ? inv.AmountDue + Math.Round((foreignAmount - foreignDue) * rate, 2, MidpointRounding.AwayFromZero)
            : Math.Min(inv.AmountDue, Math.Round(foreignAmount * rate, 2, MidpointRounding.AwayFromZero));
    }

    /// <summary>The stable notice id. Derived from the invoice and the step, so a changed rule configuration
    /// never re-fires a step already sent.</summary>
    public static string NoticeId(Guid invoiceId, int stepId) => $"{invoiceId:N}:{stepId.ToString(CultureInfo.InvariantCulture)}";

    /// <summary>Whether dunning must stand down for this invoice. A <c>Stop</c> decision, or a pause that has
    /// not yet expired, keeps the reminders and most of all the read-only lock away.</summary>
    public static bool DunningApplies(Invoice inv, DateOnly today)
        => inv.DunningDecision != "Stop"
           && !(inv.DunningPausedUntil is { } until && until > today)
           && !(inv.DunningEscalatedAtUtc.HasValue && inv.DunningDecision is null);
}
