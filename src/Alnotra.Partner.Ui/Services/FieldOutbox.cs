using System.Text.Json;
using Alnotra.Ops.Contracts;

namespace Alnotra.Partner.Ui.Services;

/// <summary>A consultation in a basement must not be lost because the network was. Posts that
/// fail because the network is gone are kept and re-sent in order when it returns; a post the
/// server refused is kept for a limited number of tries only.</summary>
public sealed class FieldOutbox
{
    /// <summary>
    /// The queue is written and read with these same options, so changing them can leave items
    /// already on disk unreadable.
    /// </summary>
    static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    PartnerApi api;
    IPartnerDevice device;
    /// <summary>
    /// One holder at a time, so a flush and an enqueue never interleave their read-modify-write of
    /// the file.
    /// </summary>
    readonly SemaphoreSlim gate = new(1, 1);

    public FieldOutbox(PartnerApi api, IPartnerDevice device)
    {
        this.api = api;
        this.device = device;
    }

    string FilePath => Path.Combine(device.DataFolder, "outbox.json");

    /// <summary>How many posts are waiting to be sent.</summary>
    public int Waiting { get; private set; }
    public event Action? Changed;

    /// <summary>Log an interaction — send what the network will take, queue the rest.
    /// Returns true if it reached the server now.</summary>
    public async Task<bool> LogAsync(InteractionInput input)
    {
        // A live success shows the network is back, so the queue is flushed then. The flush is not
        // awaited, so this returns without waiting on it. Failures that are not offline reach the
        // caller and are not queued.
        try { await api.LogAsync(input); FlushAsync(); return true; }
        catch (OpsApiException ex) when (ex.IsOffline)
        {
            await EnqueueAsync("interaction", JsonSerializer.Serialize(input, Json));
            return false;
        }
    }

    public async Task<bool> PresentationAsync(PresentationInput input)
    {
        try { await api.RecordPresentationAsync(input); return true; }
        catch (OpsApiException ex) when (ex.IsOffline)
        {
            await EnqueueAsync("presentation", JsonSerializer.Serialize(input, Json));
            return false;
        }
    }

    /// <summary>Send the queue, oldest first, stopping at the first offline failure (the rest
    /// would fail the same way). Server refusals (validation, auth) are kept with their last
    /// error and retried up to ten times, then dropped.</summary>
    public async Task FlushAsync()
    {
        // A flush already running makes this one return at once rather than wait, so no item is
        // sent twice by overlapping flushes.
        if (!await gate.WaitAsync(0)) return;
        try
        {
            var items = await ReadAsync();
            // An empty queue returns without rewriting the file.
            if (items.Count == 0) return;
            var left = new List<Item>();
            var offline = false;
            foreach (var item in items)
            {
                // After the first offline failure the rest are kept untried, in their original
                // order.
                if (offline) { left.Add(item); continue; }
                try
                {
                    if (item.Kind == "interaction")
                    {
                        var input = JsonSerializer.Deserialize<InteractionInput>(item.Payload, Json)!;
                        await api.LogAsync(input);
                    }
                    else if (item.Kind == "presentation")
                    {
                        var input = JsonSerializer.Deserialize<PresentationInput>(item.Payload, Json)!;
                        await api.RecordPresentationAsync(input);
                    }
                }
                catch (OpsApiException ex) when (ex.IsOffline) { offline = true; left.Add(item); }
                catch (OpsApiException ex)
                {
                    // A refused post is kept with its error and dropped after ten tries.
                    if (item.Tries < 10) left.Add(item with { Tries = item.Tries + 1, LastError = ex.Message });
                }
            }
            // Sent items are left out, so only unsent ones are written back. A refused item goes
            // out at most eleven times: refusals at Tries 0 to 9 keep it with Tries raised, and
            // the refusal at Tries 10 drops it.
            await WriteAsync(left);
        }
        finally { gate.Release(); }
    }

    public async Task ClearAsync()
    {
        await WriteAsync([]);
    }

    /// <summary>Read the queue from disk and publish its count.</summary>
    public async Task LoadCountAsync()
    {
        Waiting = (await ReadAsync()).Count;
        Changed?.Invoke();
    }

    async Task EnqueueAsync(string kind, string payload)
    {
        // This waits for the gate instead of giving up, so a post is still queued while a flush
        // holds the file.
        await gate.WaitAsync();
        try
        {
            var items = await ReadAsync();
            items.Add(new Item(kind, payload, DateTime.UtcNow, 0, null));
            await WriteAsync(items);
        }
        finally { gate.Release(); }
    }

    async Task<List<Item>> ReadAsync()
    {
        try
        {
            // A missing file is an empty queue.
            if (!File.Exists(FilePath)) return [];
            await using var stream = File.OpenRead(FilePath);
            return await JsonSerializer.DeserializeAsync<List<Item>>(stream, Json) ?? [];
        }
        catch (Exception ex) when (ex is IOException or JsonException) { return []; }
    }

    async Task WriteAsync(List<Item> items)
    {
        Directory.CreateDirectory(device.DataFolder);
        // Writing to a side file and then moving it over means a half-written file never replaces
        // the queue.
        var tmp = FilePath + ".tmp";
        await File.WriteAllTextAsync(tmp, JsonSerializer.Serialize(items, Json));
        File.Move(tmp, FilePath, overwrite: true);
        // Waiting changes only here and in LoadCountAsync.
        Waiting = items.Count;
        Changed?.Invoke();
    }

    sealed record Item(string Kind, string Payload, DateTime QueuedAtUtc, int Tries, string? LastError);
}
