/*
 * Tests webhook signing. Header builds t=unix-seconds,v1=signature over the timestamp and body.
 * Verify accepts a header only when the t field is present, some v1 value matches the secret and
 * body, and the timestamp lies within a tolerance of the given time: five minutes unless a wider
 * span is passed.
 */
using Alnotra.Core.Common.Webhooks;

namespace Alnotra.Tests.CoreCommon;

public class WebhookSignatureTests
{
    private static readonly DateTime Now = new(2025, 3, 5, 9, 0, 0, DateTimeKind.Utc);
    private const string Body = "{\"event\":\"invoice.paid\"}";

    [Fact]
    public void A_signed_body_verifies_and_a_changed_one_does_not()
    {
        string header = WebhookSignature.Header("whsec_1", Now, Body);
        // t is the Unix-seconds form of Now, and v1 is 64 lower-case hex digits.
        Assert.Matches("^t=1741165200,v1=[0-9a-f]{64}$", header);
        Assert.True(WebhookSignature.Verify("whsec_1", header, Body, Now.AddMinutes(4)));
        // Upper-case hex still verifies, so signature comparison ignores case. Only the field
        // names are put back in lower case.
        Assert.True(WebhookSignature.Verify("whsec_1", header.ToUpperInvariant().Replace("T=", "t=").Replace("V1=", "v1="), Body, Now));
        Assert.False(WebhookSignature.Verify("whsec_1", header, Body + " ", Now));
        Assert.False(WebhookSignature.Verify("whsec_2", header, Body, Now));
    }

    [Fact]
    public void Stale_malformed_and_rotated_headers()
    {
        string header = WebhookSignature.Header("whsec_1", Now, Body);
        // Six minutes either side falls outside the default window, while four minutes was inside.
        Assert.False(WebhookSignature.Verify("whsec_1", header, Body, Now.AddMinutes(6)));
        Assert.False(WebhookSignature.Verify("whsec_1", header, Body, Now.AddMinutes(-6)));
        Assert.True(WebhookSignature.Verify("whsec_1", header, Body, Now.AddMinutes(6), TimeSpan.FromMinutes(10)));
        // A correct v1 value alone fails because the header has no t field.
        Assert.False(WebhookSignature.Verify("whsec_1", "v1=" + WebhookSignature.Sign("whsec_1", "1741165200", Body), Body, Now));
        // An empty secret never verifies.
        Assert.False(WebhookSignature.Verify("", header, Body, Now));
        // During a rotation a delivery carries two v1 values; either one is enough.
        string rotated = "t=1741165200,v1=" + WebhookSignature.Sign("old", "1741165200", Body) + ",v1=" + WebhookSignature.Sign("whsec_1", "1741165200", Body);
        Assert.True(WebhookSignature.Verify("whsec_1", rotated, Body, Now));
    }
}
