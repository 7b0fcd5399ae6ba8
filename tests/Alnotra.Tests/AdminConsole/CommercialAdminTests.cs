/*
 * Checks how tier text becomes TierInput bands.
 */
using Alnotra.Admin.Services;

namespace Alnotra.Tests.AdminConsole;

public class CommercialAdminTests
{
    [Fact]
    public void Tier_text_reads_one_band_per_line_or_semicolon()
    {
        // A comma separates fields, * or + means no limit, a non-numeric limit gives -1 and a
        // missing second rate gives 0. A line with one field or a bad rate is dropped.
        var tiers = CommercialAdmin.ParseTiers("500 2.5 0.1; * 10\r\nabc 3\n100,5\nlone\n200 x 1\n\n+\t7\t0.25 9");
        Assert.Equal(
            [new TierInput(500, 2.5m, 0.1m), new TierInput(null, 10m, 0m), new TierInput(-1, 3m, 0m),
             new TierInput(100, 5m, 0m), new TierInput(null, 7m, 0.25m)],
            tiers);
        Assert.Empty(CommercialAdmin.ParseTiers(null));
        Assert.Empty(CommercialAdmin.ParseTiers(" ; \n "));
    }
}
