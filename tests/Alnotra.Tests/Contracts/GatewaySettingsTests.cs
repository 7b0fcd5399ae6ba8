/*
 * Pins down how payment gateway account settings and credentials behave. Free-text settings are
 * normalised, read back as allowed methods and a monthly flag, and summarised on one line.
 * Credentials mask their secrets when printed, and mode strings map to test or live.
 */
using Alnotra.Payments.Abstractions;

namespace Alnotra.Tests.Contracts;

public class GatewaySettingsTests
{
    [Fact]
    public void Settings_normalise_and_describe_the_account()
    {
        var settings = new GatewayAccountSettings
        {
            ApiBaseUrl = " https://api.example.in/ ",
            MandateMethods = " UPI, card ,upi, bogus",
            MandateFlow = " Intent ",
            MandateFrequency = "MONTHLY",
            RecurringContactPhone = "   ",
            AuthorisationAmount = 1500m,
        };

        // Normalising trims the base URL and its trailing slash. It lowercases the comma-separated
        // methods and drops repeats, keeping first-seen order and unknown entries. A
        // whitespace-only phone becomes null.
        var n = settings.Normalised();
        Assert.Equal("https://api.example.in", n.ApiBaseUrl);
        Assert.Equal("upi,card,bogus", n.MandateMethods);
        Assert.Equal("intent", n.MandateFlow);
        Assert.Null(n.RecurringContactPhone);
        Assert.True(settings.Monthly);
        // AllowedMethods drops unknown entries such as bogus, and Monthly ignores case. Both are
        // read from the raw settings rather than the normalised copy.
        Assert.Equal(["upi", "card"], settings.AllowedMethods());
        Assert.Equal("API https://api.example.in · autopay upi/card · flow intent · monthly · authorise ₹1500.00", settings.Describe());

        // Default settings allow upi, emandate and card, and describe only the autopay part. A
        // method list containing ANY also yields all three, even beside a named method.
        Assert.Equal("autopay upi/emandate/card", GatewayAccountSettings.Default.Describe());
        Assert.Equal(["upi", "emandate", "card"], (settings with { MandateMethods = "card,ANY" }).AllowedMethods());
        Assert.False(GatewayAccountSettings.Default.Monthly);
    }

    [Fact]
    public void Credentials_never_print_their_secrets_and_are_test_unless_live()
    {
        var credentials = new GatewayCredentials { Key = "rzp_live_key", Secret = "s3cr3t", WebhookSecret = "whsec", Mode = "live" };

        var printed = credentials.ToString();
        // All three secret fields print as *** while mode and the nested settings still show, so
        // logging the record exposes none of them.
        Assert.StartsWith("GatewayCredentials { Key = ***, Secret = ***, WebhookSecret = ***, Mode = live, Settings = ", printed);
        Assert.DoesNotContain("s3cr3t", printed);
        Assert.DoesNotContain("rzp_live_key", printed);
        Assert.DoesNotContain("whsec", printed);

        // Only live counts as live, so even production is treated as test. Normalise maps any case
        // of live to Live and everything else, such as sandbox, to Test, which is also the default
        // mode.
        Assert.False(GatewayModes.IsTest(credentials.Mode));
        Assert.True(GatewayModes.IsTest("production"));
        Assert.Equal(GatewayModes.Live, GatewayModes.Normalise("LIVE"));
        Assert.Equal(GatewayModes.Test, GatewayModes.Normalise("sandbox"));
        Assert.Equal(GatewayModes.Test, new GatewayCredentials().Mode);
    }
}
