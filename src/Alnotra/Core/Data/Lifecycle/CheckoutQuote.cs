using System.Collections.Generic;
using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Lifecycle;

/// <summary>
/// The price of a checkout, worked out but not yet placed: the plan's recurring price, the
/// one-time setup fee, the discount a coupon gives (or, where it has a problem, a note saying
/// so), and the taxable amount with the GST split — CGST and SGST on an in-state sale, IGST when
/// it's interstate — into the total charged. <c>TrialDays</c> is the trial a plan gives at first
/// checkout (zero for a plan that gives none).
///
/// A multi-plan quote prices several plans together: <c>Quantity</c> is the seat count (null for
/// a non-seat plan) and each of <c>Lines</c> is one plan's slice. <c>PricesIncludeTax</c> says
/// whether the tax sits inside the price rather than on top of it. <c>UnitLabel</c> names what a
/// unit is. <c>Charges</c> is the variable usage cost of a metered plan.
/// </summary>
public sealed record CheckoutQuote(int PlanId, string PlanName, BillingCycle Cycle, decimal Price,
    decimal SetupFee, decimal Discount, decimal Taxable, decimal Cgst, decimal Sgst, decimal Igst,
    decimal Total, bool InterState, string? CouponCode, string? CouponProblem, short TrialDays,
    int? Quantity = null, string CurrencyCode = "INR", decimal? ForeignTotal = null,
    IReadOnlyList<CheckoutLine>? Lines = null, bool PricesIncludeTax = false,
    string? UnitLabel = null, decimal Charges = 0m);
