namespace Alnotra.Ops.Client;

/// <summary>A place a client can keep a session's tokens.</summary>
public interface ITokenStore
{
    Task<string?> GetAsync(string key);
    /// <summary>
    /// There is no removal here; removing a key goes through ISettingsStore.Set with null.
    /// </summary>
    Task SetAsync(string key, string value);
}

/// <summary>A place a client can keep its own settings.</summary>
/// <remarks>
/// Synchronous, unlike <see cref="ITokenStore"/>. Setting a key to
/// <c>null</c> removes it.
/// </remarks>
public interface ISettingsStore
{
    string? Get(string key);
    void Set(string key, string? value);
}
