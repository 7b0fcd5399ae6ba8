namespace Alnotra.Ops.Client;

/// <summary>
/// Which side of the app the operator is looking at, and the tenant the
/// console works within. The last side used is where it opens.
/// </summary>
public sealed class OpsSession
{
    private const string SideKey = "ops.side";
    private const string OrgKey = "ops.org";
    private const string ChoiceKey = "ops.side.console";

    private readonly ISettingsStore _settings;

    public OpsSession(ISettingsStore settings)
    {
        _settings = settings;
        // Anything but the stored "Console" name, including nothing stored, opens on Admin.
        Side = _settings.Get(SideKey) == nameof(OpsSide.Console)
            ? OpsSide.Console
            : OpsSide.Admin;
        // A missing or unparsable id reads as no tenant.
        OrganisationId = Guid.TryParse(_settings.Get(OrgKey), out var id) ? id : null;
    }

    /// <summary>Has this device chosen the console yet.</summary>
    public bool ChoseConsole
    {
        // Only "1" counts as chosen. Clearing writes null rather than "0".
        get => _settings.Get(ChoiceKey) == "1";
        set => _settings.Set(ChoiceKey, value ? "1" : null);
    }

    public OpsSide Side { get; private set; }

    /// <summary>The tenant the console is operating within, if any.</summary>
    public Guid? OrganisationId { get; private set; }

    /// <summary>Fires when the side or the tenant is set.</summary>
    public event Action? Changed;

    public void Use(OpsSide side)
    {
        // An unchanged side writes nothing and raises no event.
        if (Side == side) return;
        Side = side;
        _settings.Set(SideKey, side.ToString());
        Changed?.Invoke();
    }

    public void UseOrganisation(Guid? org)
    {
        // Unlike Use, this always writes and fires, even for the same id.
        OrganisationId = org;
        _settings.Set(OrgKey, org?.ToString());
        Changed?.Invoke();
    }
}
