/*
 * These tests cover the site CMS rules: how page paths are normalised and reserved, which link and
 * image targets are allowed, which block problem is reported first, and the line formats for
 * cards, features and FAQs with their parse and format round trips.
 */
using Alnotra.Core.Data.Content;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Tests.Data;

public class SiteCmsTests
{
    [Fact]
    public void Paths_are_normalised_reserved_and_links_kept_safe()
    {
        // Paths are trimmed, lower-cased, given one leading slash and stripped of the trailing
        // slash. The root stays "/".
        Assert.Equal("/about/team", SiteCmsService.NormalisePath("  About/Team/ "));
        Assert.Equal("/", SiteCmsService.NormalisePath("/"));
        // Rejected: null, empty, empty segments, doubled or leading hyphens, a dotted extension,
        // and a path that is too long.
        foreach (var bad in new[] { null, "", "//", "/a--b", "/-a", "/a.html", "/a//b", "/" + new string('a', 200) })
            Assert.Null(SiteCmsService.NormalisePath(bad));
        Assert.True(SiteCmsService.IsReserved("/help/faq"));
        // Reserved prefixes match whole segments, so "/help/faq" is reserved and "/helpdesk" is
        // not.
        Assert.False(SiteCmsService.IsReserved("/helpdesk"));
        Assert.True(SiteCmsService.IsBuiltIn("/products/kash-genie"));
        // Built-in product pages are one level under /products.
        Assert.False(SiteCmsService.IsBuiltIn("/products/a/b"));

        Assert.True(SiteCmsService.SafeLink("/pricing"));
        Assert.True(SiteCmsService.SafeLink("https://x.example/a"));
        // Accepted: root-relative paths, https, the {login} token, plain fragments and mailto.
        Assert.True(SiteCmsService.SafeLink("{login}"));
        Assert.True(SiteCmsService.SafeLink("#how-it-works"));
        Assert.True(SiteCmsService.SafeLink("mailto:hi@x.in"));
        // Rejected: plain http, protocol-relative and javascript: targets, backslashes, a colon in
        // a fragment, quotes or angle brackets in mailto, and any other token.
        foreach (var bad in new[] { "http://x.example", "//evil.example", "javascript:alert(1)", "/a\\b", "#a:b", "mailto:\"<x>", "{logout}" })
            Assert.False(SiteCmsService.SafeLink(bad), bad);
        // Images must be site-relative. External https addresses are refused.
        Assert.False(SiteCmsService.SafeImage("https://cdn.example/a.png"));
        Assert.True(SiteCmsService.SafeImage("/media/a.png"));
    }

    [Fact]
    public void Block_validation_reports_the_first_problem()
    {
        // Validate returns the first problem message, or null when the block passes.
        string? V(SiteBlockKind k, SiteBlockContent c) => SiteCmsService.Validate(k, c);
        Assert.Null(V(SiteBlockKind.Hero, new() { Heading = "Hi", PrimaryText = "Start", PrimaryUrl = "{login}" }));
        Assert.Equal("Write a heading.", V(SiteBlockKind.Hero, new()));
        Assert.Equal("Give the button both its words and its link.", V(SiteBlockKind.CallToAction, new() { Heading = "Hi", PrimaryUrl = "/x" }));
        Assert.StartsWith("Button links", V(SiteBlockKind.Text, new() { Markdown = "x", SecondaryUrl = "http://x" }));
        Assert.StartsWith("The in-page address", V(SiteBlockKind.Text, new() { Markdown = "x", Anchor = "How" }));
        Assert.StartsWith("Cards per row", V(SiteBlockKind.Cards, new() { Columns = 1 }));
        Assert.Equal("Add at least one card.", V(SiteBlockKind.Cards, new() { Columns = 3 }));
        // Card checks apply to any block kind that carries cards, not only Cards blocks.
        Assert.Equal("Every card needs a title.", V(SiteBlockKind.Text, new() { Markdown = "x", Cards = [new SiteCard()] }));
        Assert.Equal("Card \"A\": give the link both its words and its address.", V(SiteBlockKind.Cards, new() { Cards = [new SiteCard { Title = "A", LinkText = "Go" }] }));
        Assert.StartsWith("Card \"A\": drawn pictures are", V(SiteBlockKind.Cards, new() { Cards = [new SiteCard { Title = "A", Illustration = "cat" }] }));
        // The testimonial count must be 1 to 12 when set, and an unset count passes.
        Assert.Equal("Show between 1 and 12 testimonials.", V(SiteBlockKind.Testimonials, new() { MaxItems = 13 }));
        Assert.Null(V(SiteBlockKind.Testimonials, new()));
        Assert.Equal("List at least one figure (number | label).", V(SiteBlockKind.Stats, new()));
        Assert.Equal("Write the text.", V(SiteBlockKind.Text, new()));
        Assert.Equal("Add at least one question with its answer.", V(SiteBlockKind.Faq, new()));
    }

    [Fact]
    public void Card_features_and_faq_text_round_trips()
    {
        // The card syntax is "icon | title", "#" for the label, "@" for the illustration, plain
        // lines joined into the text, "-" bullets, "+" feature items, ">" for the link and "---"
        // between cards.
        const string text = """
            ★ | Billing
            # Popular
            @ Dashboard
            Send GST invoices
            in seconds.
            - UPI
            + [KG] Weight | 5 kg
            + Docs | Read | /help
            + Docs | /help
            > Start | {login}
            ---
            Plain card
            """;
        var cards = SiteCmsService.ParseCards(text);
        Assert.Equal(2, cards.Count);
        var c = cards[0];
        // The illustration name is lower-cased, and the two text lines are joined with a space.
        Assert.Equal(("★", "Billing", "Popular", "dashboard", "Send GST invoices in seconds."), (c.Icon, c.Title, c.Label, c.Illustration, c.Text));
        Assert.Equal(["UPI"], c.Bullets);
        // A leading [code] on a feature item becomes its first field.
        Assert.Equal(new SiteFeature("KG", "Weight", "5 kg"), c.Items[0]);
        Assert.Equal(new SiteFeature(null!, "Docs", "Read", "/help"), c.Items[1]);
        // With two parts, the second is the feature's text; with three, the third is its address.
        Assert.Equal(new SiteFeature(null!, "Docs", "/help"), c.Items[2]);
        Assert.Equal(("Start", "{login}"), (c.LinkText, c.LinkUrl));
        Assert.Equal("Plain card", cards[1].Title);
        var again = SiteCmsService.ParseCards(SiteCmsService.FormatCards(cards));
        // Parsing the formatted cards and formatting again gives the same text, so the format is
        // stable.
        Assert.Equal(SiteCmsService.FormatCards(cards), SiteCmsService.FormatCards(again));
        Assert.Equal(c.Items, again[0].Items);

        var features = SiteCmsService.ParseFeatures("★ | Fast | a | b\r\n\nTitle | Text\nAlone");
        // After "icon | title", the rest of the line, pipes included, is the text. Blank lines are
        // skipped, and a lone title gets empty text.
        Assert.Equal([new SiteFeature("★", "Fast", "a | b"), new SiteFeature(null!, "Title", "Text"), new SiteFeature(null!, "Alone", "")], features);
        Assert.Equal(features.Take(2), SiteCmsService.ParseFeatures(SiteCmsService.FormatFeatures(features.Take(2))));
        // A FAQ's first line is the question and the following lines are joined into the answer
        // until a blank line. A line that contains only spaces counts as blank, and a question
        // with no answer is dropped.
        var faqs = SiteCmsService.ParseFaqs("Q1?\nA1 part\npart two\n  \nOnly a question\n\nQ2?\r\nA2");
        Assert.Equal([new SiteFaq("Q1?", "A1 part part two"), new SiteFaq("Q2?", "A2")], faqs);
        Assert.Equal(faqs, SiteCmsService.ParseFaqs(SiteCmsService.FormatFaqs(faqs)));
    }
}
