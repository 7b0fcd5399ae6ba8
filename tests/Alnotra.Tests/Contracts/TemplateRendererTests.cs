/*
 * Covers the text template renderer. It substitutes {{token}} values from a case-insensitive bag,
 * optionally HTML-encoding them and reporting names it could not resolve. It also cuts rendered
 * text to a channel's length limit, with an ellipsis.
 */
using Alnotra.Messaging.Notifications;

namespace Alnotra.Tests.Contracts;

public class TemplateRendererTests
{
    [Fact]
    public void Renders_tokens_and_keeps_missing_ones_visible()
    {
        var tokens = TemplateRenderer.CreateTokenBag();
        tokens["name"] = "Asha & Sons";
        tokens["Amount"] = "₹1,200";

        // Names are trimmed and matched in any case, and values are HTML-encoded when asked. An
        // unresolved token stays in the text as written and is reported once, in its first
        // spelling. That is why {{ref}} and {{REF}} give one entry, while {{first-name}} is
        // neither filled nor reported.
        var text = TemplateRenderer.Render("Dear {{ Name }}, {{amount}} due. Ref {{ref}} / {{REF}} {{first-name}}",
            tokens, TokenEncoding.Html, out var unresolved);

        Assert.Equal("Dear Asha &amp; Sons, ₹1,200 due. Ref {{ref}} / {{REF}} {{first-name}}", text);
        Assert.Equal(["ref"], unresolved);
        Assert.Equal("Dear Asha & Sons", TemplateRenderer.Render("Dear {{name}}", tokens));
        // ExtractTokens lists each name once, in the spelling it first appears with.
        Assert.Equal(["Name", "amount"], TemplateRenderer.ExtractTokens("{{Name}} {{amount}} {{name}}"));
        Assert.Equal("", TemplateRenderer.Render("", tokens, out var none));
        Assert.Empty(none);
    }

    [Fact]
    public void Channel_limits_cut_with_an_ellipsis_and_never_inside_an_entity()
    {
        var sms = new string('a', 400);
        // An over-long SMS comes back 320 characters in all, the last being the ellipsis.
        var cut = TemplateRenderer.ApplyChannelLimit(sms, "sms", out var truncated);
        Assert.True(truncated);
        Assert.Equal(320, cut.Length);
        Assert.EndsWith("a…", cut);

        // Email has no limit here, so the very same string instance is returned.
        Assert.Same(sms, TemplateRenderer.ApplyChannelLimit(sms, NotificationChannels.Email, out truncated));
        Assert.False(truncated);

        // The 511th character falls inside "&amp;": the Html cut retreats before the '&'.
        var push = new string('b', 508) + "&amp; more text";
        var html = TemplateRenderer.ApplyChannelLimit(push, "Push", TokenEncoding.Html, out truncated);
        Assert.True(truncated);
        Assert.Equal(new string('b', 508) + "…", html);
        // Without Html encoding the entity is ordinary text, so the cut keeps the full 512
        // characters.
        Assert.Equal(512, TemplateRenderer.ApplyChannelLimit(push, "Push", out _).Length);
    }
}
