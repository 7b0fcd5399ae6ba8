using Microsoft.Maui.Storage;
using Alnotra.Ops.Client;

namespace Alnotra.PartnerApp.Services;

/// <summary>The session's tokens, kept in the OS secure store (Keystore, Keychain, DPAPI).</summary>
public sealed class SecureTokenStore : ITokenStore
{
    /// <summary>An entry the store can't read (a key lost with an app reinstall) reads as null, so
    /// the user signs in again.</summary>
    public async Task<string?> GetAsync(string key)
    {
        try { return await SecureStorage.Default.GetAsync(key); }
        catch (Exception) { return null; }
    }

    /// <summary>A null value deletes the entry; sign-out clears the tokens that way.</summary>
    public async Task SetAsync(string key, string value)
    {
        if (value is null) SecureStorage.Default.Remove(key);
        else await SecureStorage.Default.SetAsync(key, value);
    }
}
