namespace Alnotra.Ops.Client;

/// <summary>
/// Volatile storage, for running where a secret vault is out of reach.
/// Tokens and settings live for the lifetime of the process.
/// </summary>
public sealed class MemoryStore : ITokenStore, ISettingsStore
{
    /// <summary>
    /// Tokens and settings share this one dictionary, so the two stores share one key space.
    /// </summary>
    readonly Dictionary<string, string> _values = [];

    public Task<string?> GetAsync(string key)
        => Task.FromResult(_values.TryGetValue(key, out var v) ? v : null);

    public Task SetAsync(string key, string value)
    {
        Set(key, value);
        return Task.CompletedTask;
    }

    public string? Get(string key) => _values.TryGetValue(key, out var v) ? v : null;

    public void Set(string key, string? value)
    {
        // A null value removes the key, as ISettingsStore requires.
        if (value is null) _values.Remove(key);
        else _values[key] = value;
    }
}
