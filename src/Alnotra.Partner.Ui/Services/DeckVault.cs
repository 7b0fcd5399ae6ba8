using System.Security.Cryptography;
using System.Text.Json;
using Alnotra.Ops.Client;
using Alnotra.Ops.Contracts;

namespace Alnotra.Partner.Ui.Services;

/// <summary>The sealed decks on this device and the one gate in front of them.
/// Each deck's pages are encrypted with that deck's own key. The key sits in the
/// secure store with a lease date; the internet appears in here to renew or replace
/// it. The moment the lease is over or nothing can be renewed, the key is gone, and
/// what is left in the folder is bytes nobody can make pictures from.</summary>
public sealed class DeckVault
{
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);
    private readonly PartnerApi api;
    private readonly IPartnerDevice device;

    public DeckVault(PartnerApi api, IPartnerDevice device)
    {
        this.api = api;
        this.device = device;
    }

    public Guid? DeviceId { get; private set; }

    /// <summary>Why nothing is showing. Null when the vault is working.</summary>
    public string? Refusal { get; private set; }

    public string WatermarkName { get; private set; } = "";

    /// <summary>Sent with each deck so the UI can say which staff member the dealer
    /// saw it on. The watermark is drawn on the server from what the server knows.</summary>
    public string? StaffCode { get; private set; }

    public async Task<Guid> RegisterAsync()
    {
        var deviceKey = await device.DeviceKeyAsync();
        var identity = await api.RegisterDeviceAsync(deviceKey, device.DeviceName,
            device.Platform, device.AppVersion, device.LooksRooted(), device.HasScreenLock());
        DeviceId = identity;
        return identity;
    }

    /// <summary>Registers if there is no identity yet, then updates every deck on this
    /// device to whatever is currently in its folder and giving a lease.</summary>
    public async Task<IReadOnlyList<VaultDeck>> SyncAsync(IProgress<string>? progress = null, CancellationToken ct = default)
    {
        DeckSync sync;
        try
        {
            if (DeviceId is null) await RegisterAsync();
            sync = await api.DecksAsync(DeviceId!.Value);
        }
        catch (OpsApiException refusal)
        {
            // With this identity not registered at all there is nothing to sync, and the
            // reasons about it are not pages on the device. Once there has been an
            // identity, an unknown device is the server saying to come back, and the
            // folder is what the dealer asked for.
            if (refusal.Status == 404 && DeviceId == null)
            {
                Refusal = refusal.Message;
                return Array.Empty<VaultDeck>();
            }
            // For any other refusal, or when registering fails, the local decks are shown and
            // Refusal keeps its previous value.
            return await LocalAsync();
        }
        // Refusal is cleared only once the server has returned a list.
        Refusal = null;

        // Every deck the server lists is brought up to date on this device.
        foreach (var deck in sync.Decks) await FetchAsync(deck, progress, ct);

        // A deck the server no longer lists for this device loses its key and its pages.
        foreach (var stale in LocalVersions().Where(v => sync.Decks.All(d => d.VersionId != v)).ToList())
            await WipeAsync(stale);

        return await LocalAsync(sync.Decks);
    }

    private async Task FetchAsync(DeviceDeck deck, IProgress<string>? progress, CancellationToken ct)
    {
        var stored = await KeyAsync(deck.VersionId);
        var folder = Folder(deck.VersionId);
        var have = Directory.Exists(folder) ? Directory.GetFiles(folder, "*.bin").Length : 0;

        // Only ask when there is something to get: no key yet, a lease close enough to be
        // worth renewing, or a page that has not made it to this folder yet.
        if (stored is not null && stored.LeaseUntilUtc >= DateTime.UtcNow.AddDays(2) && have >= deck.Pages)
            return;

        var lease = await api.LeaseAsync(DeviceId!.Value, deck.VersionId);

        // A version's key never changes, so a different one here means this folder is
        // from a different version and its bytes cannot be opened with this key.
        if (stored is not null && stored.Key != lease.KeyBase64)
        {
            // Every page is fetched again under the new key.
            DeleteFolder(folder);
            have = 0;
        }

        Directory.CreateDirectory(folder);
        await device.SecureSetAsync(KeyName(deck.VersionId), JsonSerializer.Serialize(
            new StoredKey(lease.KeyBase64, lease.LeaseUntilUtc), Json));
        await File.WriteAllTextAsync(Path.Combine(folder, "meta.json"), JsonSerializer.Serialize(
            new StoredMeta(deck, lease.Pages), Json), ct);

        foreach (var page in lease.Pages)
        {
            var file = PagePath(deck.VersionId, page.PageNo);
            // Pages already on disk are skipped, so an interrupted sync only fetches the ones that
            // are still missing.
            if (File.Exists(file)) continue;
            progress?.Report($"{deck.Title}: page {page.PageNo} of {deck.Pages}");
            var bytes = await api.PageAsync(DeviceId!.Value, deck.VersionId, page.PageNo);
            // The bytes go to a .tmp file and are then moved into place. An interrupted download
            // is therefore never counted by the "*.bin" page count, and on the next pass the
            // File.Exists check fetches it again.
            await File.WriteAllBytesAsync(file + ".tmp", bytes, ct);
            File.Move(file + ".tmp", file, overwrite: true);
        }
    }

    /// <summary>Everything sealed on this device, with the reason when one cannot be
    /// shown now. <paramref name="listed"/> is the server's list for those still in
    /// force, in production or in test; anything here that is not on it keeps its own
    /// time on the device and is shown for what that is.</summary>
    public async Task<IReadOnlyList<VaultDeck>> LocalAsync(IReadOnlyList<DeviceDeck>? listed = null)
    {
        var result = new List<VaultDeck>();

        foreach (var version in LocalVersions())
        {
            var meta = await MetaAsync(version);
            // A folder without a readable meta.json is skipped here. If the server lists it, it
            // shows up below as not downloaded.
            if (meta is null) continue;

            // What the server listed outranks what was stored when this arrived, so the
            // proportions and the pool are this device's own notion rather than the ones
            // the media happened to be copied against.
            var deck = listed?.FirstOrDefault(d => d.VersionId == version) ?? meta.Deck;
            var stored = await KeyAsync(version);
            var have = Directory.GetFiles(Folder(version), "*.bin").Length;

            string? refusal = null;
            // The first matching reason wins: a missing key, then an expired lease, then missing
            // pages.
            if (stored is null) refusal = "Open the app online to use this deck.";
            else if (stored.LeaseUntilUtc <= DateTime.UtcNow) refusal = "This deck's time on the device is over. Connect to the internet to renew it.";
            else if (have < meta.Pages.Count) refusal = $"{have} of {meta.Pages.Count} pages downloaded. Connect to finish.";

            result.Add(new VaultDeck(deck, refusal is null, have, stored?.LeaseUntilUtc, refusal));
        }

        // Listed but nothing here yet, because it has never been open online. It tells
        // the dealer what is coming rather than being absent.
        foreach (var deck in listed ?? Array.Empty<DeviceDeck>())
        {
            // Only decks that have no folder entry above are added here, so each version appears
            // once.
            if (result.All(d => d.Deck.VersionId != deck.VersionId))
                result.Add(new VaultDeck(deck, false, 0, null, "Not downloaded yet."));
        }

        return result.OrderBy(d => d.Deck.Product).ThenBy(d => d.Deck.Title).ToList();
    }

    /// <summary>The manifest and key for one deck, or why there are none. Fails closed:
    /// a lease that has run out deletes the key before it returns.</summary>
    public async Task<(DeviceDeck? Deck, IReadOnlyList<DeckKeyPage> Pages, string? Refusal)> OpenAsync(int versionId)
    {
        var meta = await MetaAsync(versionId);
        var stored = await KeyAsync(versionId);
        if (meta is null || stored is null)
            return (null, Array.Empty<DeckKeyPage>(), "This deck is not on the device. Open Decks online to download it.");

        // A lease ending exactly now counts as over. Once the key is removed, LocalAsync and
        // SlideAsync report it as missing.
        if (stored.LeaseUntilUtc <= DateTime.UtcNow)
        {
            await device.SecureSetAsync(KeyName(versionId), null);
            return (meta.Deck, Array.Empty<DeckKeyPage>(), "This deck's time on the device is over. Connect to the internet to renew it.");
        }
        // This is checked on each open, not only when the device registered.
        if (device.LooksRooted() || !device.HasScreenLock())
            return (meta.Deck, Array.Empty<DeckKeyPage>(), "Decks cannot be shown on this device.");

        return (meta.Deck, meta.Pages, null);
    }

    /// <summary>One page, decrypted, as a data url, with its narration and whether it
    /// carries the deck's price, for the presenter. Null when a page cannot be read.</summary>
    public async Task<SlideImage?> SlideAsync(int versionId, DeckKeyPage page)
    {
        var key = await KeyAsync(versionId);
        var path = PagePath(versionId, page.PageNo);
        // The lease is checked on every page, so a deck stops showing mid-presentation once its
        // time is over.
        if (key is null || key.LeaseUntilUtc <= DateTime.UtcNow || !File.Exists(path)) return null;

        var sealedBytes = await File.ReadAllBytesAsync(path);
        var raw = Decrypt(Convert.FromBase64String(key.Key), sealedBytes);
        if (raw is null) return null;

        try
        {
            return new SlideImage(page.PageNo, "data:" + ImageType(raw) + ";base64," + Convert.ToBase64String(raw), page.TalkTrack, page.IsPriceSlide);
        }
        finally
        {
            // The decrypted buffer is cleared as soon as its base64 copy has been built.
            CryptographicOperations.ZeroMemory(raw);
        }
    }

    /// <summary>The server's page format: 12 bytes of nonce, the ciphertext, then the
    /// 16 byte tag, under the deck's 32 byte key. Null when the bytes will not open,
    /// which a wrong key does and the tag is there to find out.</summary>
    public static byte[]? Decrypt(byte[] key, byte[] sealedBytes)
    {
        if (sealedBytes.Length < 12 + 16)
            return null;

        var nonce = sealedBytes.AsSpan(0, 12);
        // With the 12-byte nonce in front and the 16-byte tag behind, the ciphertext is everything
        // in between. For example, a 1,028-byte file gives 1,000 bytes of ciphertext. The length
        // check above keeps this length from going negative.
        var cipher = sealedBytes.AsSpan(12, sealedBytes.Length - 28);
        var tag = sealedBytes.AsSpan(sealedBytes.Length - 16);
        var plain = new byte[cipher.Length];

        try
        {
            // The tag size given here has to match the 16 bytes sliced off the end, or no page
            // will open.
            using var aes = new AesGcm(key, 16);
            aes.Decrypt(nonce, cipher, tag, plain);
            return plain;
        }
        catch (CryptographicException)
        {
            // A tag mismatch ends up here, so a page is either fully verified or not returned at
            // all.
            return null;
        }
    }

    /// <summary>
    /// Any signature that is not recognised falls back to png.
    /// </summary>
    private static string ImageType(byte[] b) => b is not null && b.Length >= 4 && b[0] == 0x89 && b[1] == 0x50 && b[2] == 0x4E && b[3] == 0x47
        ? "image/png"
        : b is not null && b.Length >= 2 && b[0] == 0xFF && b[1] == 0xD8
            ? "image/jpeg"
            : b is not null && b.Length >= 12 && b[0] == 0x52 && b[1] == 0x49 && b[2] == 0x46 && b[3] == 0x46 && b[8] == 0x57 && b[9] == 0x45 && b[10] == 0x42 && b[11] == 0x50
                ? "image/webp"
                : "image/png";

    public async Task WipeAllAsync()
    {
        foreach (var version in LocalVersions().ToList())
            await WipeAsync(version);
        DeleteFolder(Root);
    }

    public async Task WipeAsync(int versionId)
    {
        // The key goes first. If the folder cannot be deleted, the pages left behind still cannot
        // be opened.
        await device.SecureSetAsync(KeyName(versionId), null);
        DeleteFolder(Folder(versionId));
    }

    /// <summary>
    /// Folder names that are not positive integers are ignored, so sync never wipes them.
    /// WipeAllAsync removes them with the root.
    /// </summary>
    private IEnumerable<int> LocalVersions() => Directory.Exists(Root)
        ? Directory.GetDirectories(Root)
            .Select(Path.GetFileName)
            .Select(n => int.TryParse(n, out var v) ? v : 0)
            .Where(v => v > 0)
        : Array.Empty<int>();

    private string Root => Path.Combine(device.DataFolder, "decks");

    private static string KeyName(int versionId) => "partner.deck." + versionId;

    /// <summary>
    /// The name is written in plain digits so that LocalVersions can parse it back.
    /// </summary>
    private string Folder(int versionId) => Path.Combine(Root, versionId.ToString(System.Globalization.CultureInfo.InvariantCulture));

    private string PagePath(int versionId, short pageNo) => Path.Combine(Folder(versionId), pageNo + ".bin");

    private async Task<StoredKey?> KeyAsync(int versionId)
    {
        var raw = await device.SecureGetAsync(KeyName(versionId));
        // Storing null is how a key is removed, so a missing or empty value means there is no key.
        if (string.IsNullOrEmpty(raw)) return null;
        // A stored value that cannot be read is treated as no key, and the deck is refused rather
        // than failing.
        try { return JsonSerializer.Deserialize<StoredKey>(raw, Json); }
        catch (JsonException) { return null; }
    }

    private async Task<StoredMeta?> MetaAsync(int versionId)
    {
        var path = Path.Combine(Folder(versionId), "meta.json");
        if (!File.Exists(path)) return null;
        try { return JsonSerializer.Deserialize<StoredMeta>(await File.ReadAllTextAsync(path), Json); }
        catch (Exception e) when (e is IOException or JsonException) { return null; }
    }

    private static void DeleteFolder(string folder)
    {
        try { if (Directory.Exists(folder)) Directory.Delete(folder, recursive: true); }
        catch (IOException) { /* a page in use; the lease is gone either way */ }
    }

    private sealed record StoredKey(string Key, DateTime LeaseUntilUtc);
    private sealed record StoredMeta(DeviceDeck Deck, IReadOnlyList<DeckKeyPage> Pages);
}
