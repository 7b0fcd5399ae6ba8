/*
 * These tests check referral code generation, signup links and QR, reward calculation, and the
 * format rules for workspace unit codes.
 */
using Alnotra.Core.Data.Billing;
using Alnotra.Core.Data.Entities;
using Alnotra.Core.Data.Tenancy;

namespace Alnotra.Tests.Data;

public class ReferralAndUnitTests
{
    [Fact]
    public void Referral_codes_links_and_rewards()
    {
        var codes = Enumerable.Range(0, 500).Select(_ => ReferralService.NewCode()).ToList();
        // Codes are eight characters long. The alphabet leaves out I, L, O, 0 and 1.
        Assert.All(codes, c => Assert.Matches("^[ABCDEFGHJKMNPQRSTUVWXYZ23456789]{8}$", c));
        // Five hundred random codes may collide rarely, so a few duplicates are tolerated.
        Assert.True(codes.Distinct().Count() > 495);
        // One trailing slash is trimmed from the base, and the code is URL-encoded, so "/" becomes
        // %2F and a space becomes %20.
        Assert.Equal("https://x.example/signup?ref=AB%2FC%20D", ReferralService.Link("https://x.example/", "AB/C D"));
        Assert.StartsWith("<svg", ReferralService.QrSvg(ReferralService.Link("https://x.example", "ABCD2345")));

        var pct = new ReferralProgramme { RewardType = ReferralRewardType.PercentOfFirstInvoice, RewardValue = 15m };
        // 15% of 49.99 is 7.4985, which rounds to 7.50.
        Assert.Equal(7.50m, ReferralService.Reward(pct, 49.99m));
        pct.RewardCap = 5m;
        // A cap limits the percentage reward.
        Assert.Equal(5m, ReferralService.Reward(pct, 49.99m));
        // A negative invoice amount gives no reward, not a negative one.
        Assert.Equal(0m, ReferralService.Reward(pct, -100m));
        var flat = new ReferralProgramme { RewardType = ReferralRewardType.Flat, RewardValue = 500m };
        // A flat reward ignores the invoice amount, and a negative flat value is floored at zero.
        Assert.Equal(500m, ReferralService.Reward(flat, 1m));
        flat.RewardValue = -1m;
        Assert.Equal(0m, ReferralService.Reward(flat, 1000m));
    }

    [Fact]
    public void Unit_codes_are_short_ascii_words()
    {
        // Valid codes are 1 to 40 characters drawn from ASCII letters, digits, "-", "." and "_".
        foreach (var ok in new[] { "A", "north-1", "hq.main", "store_12", new string('x', 40) })
            Assert.True(WorkspaceUnitService.IsValidCode(ok), ok);
        // Null, empty, 41 characters, spaces, accented letters and slashes are all rejected.
        foreach (var bad in new[] { null, "", new string('x', 41), "two words", "café", "a/b" })
            Assert.False(WorkspaceUnitService.IsValidCode(bad), bad);
    }
}
