/*
 * Holds the fixed catalogue of channel reports as ReportDefinition entries grouped under Partners,
 * Growth and Retention, together with private helpers that turn dates and figures into text and
 * the AttributedMrr record. The number helpers format with the invariant culture, so the output
 * does not change with the server's locale, and they show a dash where no value can be computed.
 */
using Alnotra.Core.Common.Time;

namespace Alnotra.Core.Data.Content;

/// <summary>The channel report catalogue: which reports exist, what each one contains and
/// how it is grouped. Three groups, because those are the lenses a review is conducted
/// through: how the partners are doing, where the customers were acquired from and whether
/// they stay.</summary>
public static class ChannelReports
{
    /// <summary>
    /// Passes both ends of a UTC range through Ist.FromUtc before taking their calendar dates, so a
    /// report's day boundaries follow that conversion rather than UTC midnight.
    /// </summary>
    private static (DateOnly From, DateOnly To) Days(DateTime from, DateTime to) =>
        (DateOnly.FromDateTime(Ist.FromUtc(from)), DateOnly.FromDateTime(Ist.FromUtc(to)));

    /// <summary>
    /// Returns the median as text, or a dash when there are no values.
    /// </summary>
    private static string MedianDays(IEnumerable<double> xs)
    {
        // Sorting first is required because the median is read by index from the middle of the
        // list.
        var sorted = xs.Order().ToList();
        if (sorted.Count == 0) return "—";
        // With an odd count the middle element is taken; with an even count the two middle ones
        // are averaged, so [1, 2, 4, 7] gives (2 + 4) / 2 = 3.
        var m = sorted.Count % 2 == 1 ? sorted[sorted.Count / 2] : (sorted[sorted.Count / 2 - 1] + sorted[sorted.Count / 2]) / 2;
        // The "0.#" format keeps at most one decimal and drops a trailing zero, so 3 prints as "3"
        // and 2.5 as "2.5".
        return m.ToString("0.#", System.Globalization.CultureInfo.InvariantCulture);
    }

    private static string N(int n) => n.ToString(System.Globalization.CultureInfo.InvariantCulture);

    /// <summary>
    /// Money always shows two decimals, so 12.5 prints as "12.50".
    /// </summary>
    private static string M(decimal m) => m.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);

    /// <summary>
    /// A zero whole gives a dash instead of a division, so an empty base is never shown as 0 %. For
    /// example, part 1 of whole 3 gives 33.333… and prints as "33.3 %".
    /// </summary>
    private static string Pct(int part, int whole) =>
        whole == 0 ? "—" : (100.0 * part / whole).ToString("0.#", System.Globalization.CultureInfo.InvariantCulture) + " %";

    /// <summary>
    /// The decimal overload keeps the zero check too, because dividing a decimal by zero throws
    /// rather than giving infinity.
    /// </summary>
    private static string Pct(decimal part, decimal whole) =>
        whole == 0 ? "—" : (100m * part / whole).ToString("0.#", System.Globalization.CultureInfo.InvariantCulture) + " %";

    /// <summary>The definitions, in the order the review asks.</summary>
    public static readonly IReadOnlyList<ReportDefinition> Definitions =
    [
        new("partners.performance", "Partners", "Partner performance",
            "Per partner, ranked by net contribution: attributed MRR, commission run rate, net "
            + "contribution and its share, effective rate; organisations, revenue collected, commission, "
            + "bounties, clawbacks, paid in the period and awaiting payment.", true),

        new("partners.liability", "Partners", "Commission liability",
            "What Alnotra owes each partner today by age, and what partners owe back (clawbacks not yet "
            + "recovered, who needs an instruction), the oldest unpaid batch, and what was paid and "
            + "clawed back in the period."),

        new("partners.concentration", "Partners", "Channel concentration",
            "Current MRR through partners against direct: each partner's and each tier's share of the "
            + "channel and of the platform, the largest partner, the top three, how many firms make "
            + "half the channel and the Herfindahl index.", UsesPeriod: false),

        new("partners.onboarding_throughput", "Partners", "Partner onboarding throughput",
            "Workspaces and units the products reported as qualified, per partner and month: bounty "
            + "earned and paid, median days to qualify, still in the pipeline, and qualifications with "
            + "no bounty line."),

        new("growth.channel_mix", "Growth", "Channel mix by product",
            "Workspaces created in the period by product: direct, through a partner, or referred by a "
            + "customer, and their paid revenue."),

        new("growth.referral_cohorts", "Growth", "Referral cohort quality",
            "Organisations signed up per month by channel: how many paid, how many are still here, "
            + "survivor MRR and ARPA, the survival gap against direct in comparable months, and a table "
            + "per partner."),

        new("growth.partner_acquisition", "Growth", "Acquisition by channel",
            "Organisations signed up per month, partner-sourced against direct, with what the partner "
            + "channel cost: commission and bounties accrued on that cohort, bounties committed and "
            + "paid, and the partner cost per acquisition."),

        new("retention.churn_channel", "Retention", "Churn: partner vs direct",
            "Paying workspaces at the start of each month and how many left, split by partner-attributed "
            + "and direct: logo and revenue churn, median tenure and the reasons given.", Platform: true),
    ];

    /// <summary>One attributed organisation: its product, its partner if any, its MRR and the
    /// commission rate.</summary>
    public sealed record AttributedMrr(
        Guid TenantId, Guid OrganisationId, short ProductId, Guid? PartnerId, decimal Mrr, decimal Rate);
}
