using Microsoft.Maui.Storage;
using Alnotra.Ops.Client;

namespace Alnotra.PartnerApp.Services;

/// <summary>The app's settings, kept in the platform's preferences.</summary>
public sealed class PreferencesStore : ISettingsStore
{
    /// <summary>A key never set reads as null.</summary>
    public string? Get(string key) => Preferences.Default.Get<string?>(key, null);

    /// <summary>Setting a key to null removes it rather than storing an empty value.</summary>
    public void Set(string key, string? value)
    {
        if (value is null) Preferences.Default.Remove(key);
        else Preferences.Default.Set(key, value);
    }
}
