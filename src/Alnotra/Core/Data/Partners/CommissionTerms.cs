using System;
using System.Globalization;
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Partners;

/// <summary>
/// The terms a commission is computed from — type, rate, duration, and the second,
/// "then" stage — and the way they are read, in one place.
/// </summary>
public sealed record CommissionTerms(CommissionType Type, decimal Rate, short? DurationMonths, decimal? ThenRate, short? ThenDurationMonths)
{
    /// <summary>
    /// The length of the first stage, in months — a year for a revenue share, whatever
    /// duration is set; none for an upfront amount.
    /// </summary>
    public short? FirstMonths => Type switch
    {
        CommissionType.PercentFirstYear => 12,
        CommissionType.FlatPerActivation => null,
        _ => DurationMonths,
    };

    /// <summary>
    /// When this commission stops being payable — the end of its first stage if it has no
    /// "then" stage, or else the end of its "then" stage; null for an upfront amount or when
    /// a needed duration is open.
    /// </summary>
    public DateTime? EndsAtUtc(DateTime startUtc)
    {
        if (Type is not CommissionType.FlatPerActivation)
        {
            short? first = this.FirstMonths;

            if (first is not null)
            {
                // With no "then" rate, any "then" duration is ignored.
                if (ThenRate is null)
                    return startUtc.AddMonths(first.Value);

                // Both stages run back to back, so a revenue share with a 6-month "then" stage
                // ends 18 months after the start; an open "then" duration gives no end.
                return ThenDurationMonths is null ? null : startUtc.AddMonths(first.Value + ThenDurationMonths.Value);
            }
        }

        return null;
    }

    /// <summary>
    /// A short description of these terms, such as "10 % for the first year, then 5 % recurring".
    /// </summary>
    public string Describe()
    {
        // Rate is read as a rupee amount, rounded to whole rupees with Indian grouping: 150000
        // reads "₹1,50,000 once".
        if (Type is CommissionType.FlatPerActivation)
            return "₹" + Rate.ToString("N0", CultureInfo.GetCultureInfo("en-IN")) + " once";

        short? first = this.FirstMonths;

        // Any 12-month duration reads "the first year", not just a revenue share.
        string head = first is short months
            ? $"{Rate:0.##} % for {(months == 12 ? "the first year" : months.ToString(CultureInfo.InvariantCulture) + " months")}"
            : $"{Rate:0.##} % recurring";

        decimal? then = this.ThenRate;

        // A first stage with no end never hands over, so a "then" rate is left out of the text
        // rather than shown after a recurring rate.
        if (then is null || FirstMonths is null)
        {
            return head;
        }

        string tail = ThenDurationMonths is short thenMonths ? $" for {thenMonths} months" : " recurring";

        return head + $", then {then:0.##} %" + tail;
    }

    /// <summary>
    /// Reads the terms off a commission plan.
    /// </summary>
    public static CommissionTerms Of(CommissionPlan p) => new(p.CommissionType, p.Rate, p.DurationMonths, p.ThenRate, p.ThenDurationMonths);

    /// <summary>
    /// Reads the terms off a commission rule.
    /// </summary>
    public static CommissionTerms Of(CommissionRule r) => new(r.CommissionType, r.Rate, r.DurationMonths, r.ThenRate, r.ThenDurationMonths);
}
