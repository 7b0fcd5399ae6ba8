using Alnotra.Core.Data;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Billing;

/// <summary>
/// The dunning schedule — <c>dunning_steps</c>.
///
/// The schedule is <b>data, not code</b>: how long a customer has to pay before the system
/// starts bothering them, and what the system does at each stage, are decisions a business
/// makes and changes — so they live in a row an operator can see and alter, never a
/// constant the app ships with. Only the bounds a step's offset must stay within are fixed here.
/// </summary>
public sealed class DunningStepService
{
    // -----------------------------------------------------------------
    // Offsets
    // -----------------------------------------------------------------
    //
    // Negative means BEFORE the due date — a nudge that lands before the bill is due.

    /// <summary>Furthest before due a step may be scheduled.</summary>
    public const int MinDays = -60;

    /// <summary>Furthest after due a step may be scheduled.</summary>
    public const int MaxDays = 180;
}
