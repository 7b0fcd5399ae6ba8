/*
 * Counts the lines one commission run produced, by kind, and turns them into a one-sentence
 * summary.
 */
using System.Collections.Generic;

namespace Alnotra.Core.Data.Partners;

public sealed record CommissionRunResult(
    int Commission, int Bounties, int Clawbacks, int Recredits, int Rewards,
    IReadOnlyList<QualifiedWithoutBountyRow> QualifiedWithoutBounty)
{
    public int Total => Commission + Bounties + Clawbacks + Recredits + Rewards;

    /// <summary>
    /// Only "bounty" is made singular: 1 gives "1 bounty", 2 gives "2 bounties". If every
    /// qualification got a bounty line, the text ends with a period.
    /// </summary>
    public string Summary() =>
        $"{Commission} commission line(s), {Bounties} bount{(Bounties==1?"y":"ies")}, {Clawbacks} clawback(s), {Recredits} re-credit(s), {Rewards} referral reward(s)" +
        (QualifiedWithoutBounty.Count == 0 ? "." : $"; {QualifiedWithoutBounty.Count} qualification(s) with no bounty line (see Onboarding throughput).");
}
