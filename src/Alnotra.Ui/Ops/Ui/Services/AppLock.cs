using Alnotra.Ops.Client;
using Alnotra.Ops.Ui.Shell;

namespace Alnotra.Ops.Ui.Services;

/// <summary>The app's own lock — its policy, and the switches the screens use.</summary>
///
/// <remarks>
/// <para>Whether it runs at all, and after how many minutes away, are operator choices kept in
/// the settings store; the app tells it when it starts, leaves the screen and returns.</para>
/// </remarks>
public sealed class AppLock
{
    /// <summary>Whether the app locks at all — off unless the operator turned it on.</summary>
    public bool Enabled
    {
        // Only the exact value "1" enables. Disabling removes the key rather than storing "0".
        get => _settings.Get(Key) == "1";
        set => _settings.Set(Key, value ? "1" : null);
    }

    /// <summary>How long the app may be away before coming back asks again — two minutes unless
    /// the operator chose otherwise.</summary>
    public int AfterMinutes
    {
        // A missing or unparsable value falls back to 2. A stored zero or negative value is used
        // as is, so any return locks.
        get => int.TryParse(_settings.Get(AfterKey), out var m) ? m : 2;
        set => _settings.Set(AfterKey, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    /// <summary>Whether the app is locked now.</summary>
    public bool Locked { get; private set; }

    /// <summary>Invoked when <see cref="Locked"/> changes.</summary>
    public event Action? Changed;

    private Alnotra.Ops.Client.ISettingsStore _settings;

    private IAppPlatform _platform;
    private const string Key = "ops.lock", AfterKey = "ops.lock.after";
    private DateTime? _backgroundSince;

    public AppLock(ISettingsStore settings, IAppPlatform platform)
    {
        _settings = settings;
        _platform = platform;
    }

    /// <summary>Called once the app's shell is up — locks the app when the lock is enabled.</summary>
    public void OnStarted()
    {
        if (Enabled)
        {
            // Locks on every start when enabled, whatever the time away.
            Locked = true;
            Changed?.Invoke();
        }
    }

    /// <summary>Called when the app leaves the screen — the time away is measured from here.</summary>
    public void OnBackground() => _backgroundSince = DateTime.UtcNow;

    /// <summary>Called when the app returns: locks it when it has been away at least the operator's
    /// minute count.</summary>
    public void OnForeground()
    {
        // Needs a recorded background time, so a foreground with none never locks. The limit is
        // inclusive: 120 seconds away with AfterMinutes 2 locks.
        if (Enabled && _backgroundSince is { } since && DateTime.UtcNow - since >= TimeSpan.FromMinutes(AfterMinutes))
        {
            Locked = true;
            Changed?.Invoke();
        }

        // Cleared even without locking, so a later foreground does not measure from an old
        // departure.
        _backgroundSince = null;
    }

    /// <summary>Asks the operator to unlock the app; returns whether it is unlocked.</summary>
    public async Task<bool> UnlockAsync()
    {
        if (!Locked)
        {
            // Already unlocked returns true without asking the platform.
            return true;
        }
        // A declined prompt leaves the app locked and raises no Changed.
        if (await _platform.UnlockAsync("Unlock Alnotra Ops"))
        {
            Locked = false;
            Changed?.Invoke();
        }
        return !Locked;
    }
}
