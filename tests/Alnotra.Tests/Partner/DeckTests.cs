/*
 * Checks the deck vault and the presenting screens against a server that leases one two-page deck,
 * its pages sealed with AES-GCM under a random key. Decks are synced and checked to stay encrypted
 * in the device's data folder. They are decrypted for display and wiped once the server stops
 * listing them. The presenter then shows pages and prices, records the session and asks for a
 * summary link, and the ID card screen is checked for the rep's details and a drawn QR code.
 */
using System.Security.Cryptography;
using Alnotra.Partner.Ui.Pages;
using Alnotra.Partner.Ui.Services;
using Bunit;

namespace Alnotra.Tests.Partner;

// The shell keeps its restart hook and the captured form in statics, so screens render one at a time.
[Collection("Ui")]
public class DeckTests
{
    /// <summary>
    /// The bodies served for page 1 and page 2; the slide data URLs are compared against them byte
    /// for byte.
    /// </summary>
    static readonly byte[] Png = [0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 1, 2, 3, 4, 5, 6, 7, 8];
    static readonly byte[] Jpeg = [0xFF, 0xD8, 0xFF, 0xE0, 9, 9, 9, 9];

    /// <summary>The server's page format: nonce, ciphertext, tag, under the deck's key.</summary>
    static byte[] Seal(byte[] key, byte[] plain)
    {
        // A fresh 12-byte nonce per page and a 16-byte tag make each sealed page 28 bytes longer
        // than its plain form, so the 16-byte page 1 goes out as 44 bytes.
        var nonce = RandomNumberGenerator.GetBytes(12);
        var cipher = new byte[plain.Length];
        var tag = new byte[16];
        using (var aes = new AesGcm(key, 16)) aes.Encrypt(nonce, plain, cipher, tag);
        return [.. nonce, .. cipher, .. tag];
    }

    /// <summary>A server offering one two-page deck (the second page carries the price) under a week's lease.</summary>
    static async Task<(PartnerRig Rig, List<DeviceDeck> Listed)> WithDeckAsync()
    {
        // The rig is returned undisposed, and the caller owns it. The listed decks are returned
        // too, so a test can empty the list.
        var rig = await new PartnerRig().StartAsync();
        var key = RandomNumberGenerator.GetBytes(32);
        var lease = DateTime.UtcNow.AddDays(7);
        // Version 7 has two pages and is leased for a week. The deck folder and the secure entry
        // checked later are both named after the 7.
        var listed = new List<DeviceDeck> { new(1, 7, "Intro to DesiMenus", "DesiMenus", "en", 2, false, lease, 3) };
        rig.Server.On("partner.device.register", Guid.NewGuid());
        // The decks reply is built on each call from a copy of the listed decks, so clearing the
        // list changes what the next sync sees.
        rig.Server.On("partner.decks", _ => new DeckSync(true, null, listed.ToList(), [], "Asha Rao", "GL-01", 7));
        rig.Server.On("partner.deck.lease", new DeckKey(7, Convert.ToBase64String(key), lease,
            [new DeckKeyPage(1, "Say who we are", false), new DeckKeyPage(2, "Walk through the plans", true)]));
        // The page reply reads its third argument as the page number: 1 gets the first body, any
        // other number the second.
        rig.Server.On("partner.deck.page", a => Seal(key, a[2].GetInt16() == 1 ? Png : Jpeg));
        return (rig, listed);
    }

    [Fact]
    public async Task Decks_sync_under_a_lease_are_kept_sealed_and_are_wiped_once_no_longer_listed()
    {
        var (rig, listed) = await WithDeckAsync();
        // Deconstruction can't take await using, so the rig is bound again to be disposed.
        await using var _ = rig;
        var vault = rig.Get<DeckVault>();

        var cut = rig.Render<Decks>();
        // Syncing finishes after the first render, so this waits up to five seconds for the link
        // to the present page.
        cut.WaitForAssertion(() => Assert.Contains("href=\"/present/7\"", cut.Markup), TimeSpan.FromSeconds(5));
        var folder = Path.Combine(rig.Device.DataFolder, "decks", "7");
        var onDisk = await File.ReadAllBytesAsync(Path.Combine(folder, "1.bin"));
        // The stored page must not contain the plain page's bytes past the first eight, so what is
        // on disk is not the page as served.
        Assert.True(onDisk.AsSpan().IndexOf(Png.AsSpan(8)) < 0);
        // Reading the slide back through the vault gives the exact page bytes.
        var slide = await vault.SlideAsync(7, new DeckKeyPage(1, "Say who we are", false));
        Assert.Equal("data:image/png;base64," + Convert.ToBase64String(Png), slide!.DataUrl);

        // A second sync with the lease still long has nothing to fetch.
        await vault.SyncAsync();
        // Both counts are still those of the first sync: one lease and two pages.
        Assert.Single(rig.Server.Args("partner.deck.lease"));
        Assert.Equal(2, rig.Server.Args("partner.deck.page").Length);

        listed.Clear();
        // With the deck no longer listed, the sync deletes its folder and its secure entry.
        // TestDevice removes an entry that is set to null, so the read gives null.
        await vault.SyncAsync();
        Assert.False(Directory.Exists(folder));
        Assert.Null(await rig.Device.SecureGetAsync("partner.deck.7"));
    }

    [Fact]
    public async Task A_deck_is_presented_with_prices_the_session_recorded_and_a_summary_link_made()
    {
        var (rig, _) = await WithDeckAsync();
        await using var __ = rig;
        // Syncing first puts the pages on the device before the presenter opens.
        await rig.Get<DeckVault>().SyncAsync();
        rig.Server.On("partner.deck.prices", new List<PriceLine> { new("Pro", 999m, "month") });
        rig.Server.On("partner.deck.session", Guid.NewGuid());
        rig.Server.On("partner.deck.summaryLink", "https://alnotra.example/s/abc");

        var cut = rig.Render<Present>(p => p.Add(x => x.VersionId, 7));
        cut.WaitForAssertion(() => Assert.Contains("data:image/png;base64,", cut.Markup));
        Assert.Contains("Asha Rao · GL-01", cut.Markup);
        // The prices call sends 3, the same value as the listed deck's last field.
        Assert.Equal((short)3, rig.Server.Last("partner.deck.prices")[0].GetInt16());

        cut.Press("Next slide");
        cut.WaitForAssertion(() => Assert.Contains("data:image/jpeg;base64,", cut.Markup));
        // Only the second page carries the price flag, so the price shows after moving on to it.
        Assert.Contains("₹999", cut.Markup);

        cut.Press("End");
        cut.WaitForAssertion(() => Assert.Contains("Recorded.", cut.Markup));
        var record = rig.Server.Last("partner.deck.session")[0];
        Assert.Equal(7, record.GetProperty("versionId").GetInt32());
        // The recorded session lists both slides shown, by page number.
        Assert.Equal([1, 2], record.GetProperty("slides").EnumerateArray().Select(s => (int)s.GetProperty("pageNo").GetInt16()));

        cut.Fill("Customer's name (shown on the page)", "Ravi Shah");
        cut.Press("Make the link");
        cut.WaitForAssertion(() => Assert.Contains("https://alnotra.example/s/abc", cut.Markup));
        var asked = rig.Server.Last("partner.deck.summaryLink");
        // The link request pairs the recorded session's id with the customer's name typed above.
        Assert.Equal((record.GetProperty("sessionId").GetGuid(), "Ravi Shah"), (asked[0].GetGuid(), asked[1].GetString()));
    }

    [Fact]
    public async Task The_id_card_shows_the_rep_and_a_qr_of_the_check_address()
    {
        await using var rig = await new PartnerRig().StartAsync();
        var cut = rig.Render<MyId>();
        Assert.Contains("Asha Rao", cut.Markup);
        Assert.Contains("GL-01", cut.Markup);
        // More than 50 rects shows that a QR code was drawn, without checking what it holds.
        Assert.True(cut.FindAll("svg.pa-qr rect").Count > 50);
    }
}
