namespace Alnotra.Partner.Ui.Services;

/// <summary>
/// The signed-in partner, as the server sees them. Loaded when the partner side starts, and again
/// after anything that changes what the partner may do, such as sending the onboarding for checks.
/// </summary>
public sealed class PartnerSession(PartnerApi api)
{
    /// <summary>Set once the partner side has started; every page is shown after that.</summary>
    public PartnerMe Me { get; private set; } = null!;

    /// <summary>Raised after <see cref="Me"/> is replaced, so the navigation can follow it.</summary>
    public event Action? Changed;

    /// <summary>Reads the partner again from the server. A failure leaves the last one in place.</summary>
    public async Task RefreshAsync()
    {
        Me = await api.MeAsync();
        Changed?.Invoke();
    }
}
