/*
 * Checks the scope filter and ranking for messaging rows, plus the category, channel and
 * entitlement mappings. A row is visible to a workspace when it is platform-wide, belongs to the
 * workspace's product, or belongs to the workspace itself. The most specific scope ranks first.
 */
using Alnotra.Messaging.Communication;
using Alnotra.Messaging.Entities;
using Alnotra.Messaging.Notifications;

namespace Alnotra.Tests.Contracts;

public class MessagingRulesTests
{
    [Fact]
    public void Scoped_rows_match_the_workspace_its_product_or_the_platform()
    {
        Guid mine = Guid.NewGuid(), other = Guid.NewGuid();
        // Builds template rows that set only the three fields the scope filter reads.
        NotificationTemplate Row(string code, Guid? tenant, short? product) => new() { Code = code, TenantId = tenant, ProductId = product };
        var rows = new[]
        {
            Row("global", null, null), Row("product7", null, 7), Row("product8", null, 8),
            Row("mine", mine, 7), Row("other", other, null),
        };
        // The filter is an expression, so it is applied through AsQueryable; the rows keep
        // insertion order, which the expected arrays follow.
        string[] Codes(Guid? tenant, short? product) =>
            rows.AsQueryable().Where(MessagingScope.Templates(tenant, product)).Select(r => r.Code).ToArray();

        // With a workspace and product 7, the platform row, product 7's row and the workspace's
        // own row match; product 8's row and the other workspace's row never do. Dropping the
        // workspace drops its row, and dropping the product as well leaves only the platform row.
        Assert.Equal(["global", "product7", "mine"], Codes(mine, 7));
        Assert.Equal(["global", "product7"], Codes(null, 7));
        Assert.Equal(["global"], Codes(null, null));

        // Lower rank is more specific: 0 for a workspace, 1 for a product alone, 2 for the
        // platform. Brand returns the product id, except that the platform's own product and zero
        // give null.
        Assert.Equal(0, MessagingScope.Rank(mine, 7));
        Assert.Equal(1, MessagingScope.Rank(null, 7));
        Assert.Equal(2, MessagingScope.Rank(null, null));
        Assert.Equal("product 7's", MessagingScope.Describe(null, 7));
        Assert.Equal((short)7, MessagingScope.Brand(7));
        Assert.Null(MessagingScope.Brand(MessagingScope.AlnotraProductId));
        Assert.Null(MessagingScope.Brand(0));
    }

    [Fact]
    public void Categories_map_to_the_provider_taxonomy_events_first()
    {
        // The event name wins over the given category, matched in any case: OTP and password-reset
        // events are Authentication even when labelled Marketing. Otherwise the category decides,
        // and nulls fall to Utility.
        Assert.Equal(CommunicationCategories.Authentication, CommunicationCategories.ProviderCategoryFor("Marketing", "SendOtpCode"));
        Assert.Equal(CommunicationCategories.Authentication, CommunicationCategories.ProviderCategoryFor("x", "passwordreset"));
        Assert.Equal(CommunicationCategories.Marketing, CommunicationCategories.ProviderCategoryFor("marketing", "Offer"));
        Assert.Equal(CommunicationCategories.Utility, CommunicationCategories.ProviderCategoryFor(null!, null));

        // Normalize fixes the case of known names but passes unknown ones through unchanged, so
        // IsValid still has to be checked afterwards.
        Assert.Equal(NotificationCategories.Marketing, NotificationCategories.Normalize("MARKETING"));
        Assert.Equal("Promo", NotificationCategories.Normalize("Promo"));
        Assert.False(NotificationCategories.IsValid("Promo"));
        Assert.Equal(NotificationChannels.WhatsApp, NotificationChannels.Normalize("whatsapp"));

        // A channel is allowed unless its flag is off. The name is matched in any case, and RCS,
        // whose flag is left as constructed, is allowed.
        var entitlement = new TenantCommunicationEntitlement { SmsAllowed = false };
        Assert.False(entitlement.Allows("sms"));
        Assert.True(entitlement.Allows("RCS"));
    }
}
