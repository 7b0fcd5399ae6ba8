using Alnotra.Ops.Client;
using Alnotra.Partner.Ui.Services;
using Microsoft.AspNetCore.Components;

namespace Alnotra.Partner.Ui.Shell;

/// <summary>
/// The partner side's frame: the kit's shell with an entry per partner screen. The firm's own
/// screens show to those who can use them: onboarding while it is open, the team to whoever runs
/// it, the network to a partner who can add partners below.
/// </summary>
public partial class PartnerLayout : IDisposable
{
    [Inject] private OpsAppOptions Options { get; set; } = null!;
    [Inject] private PartnerSession Session { get; set; } = null!;

    private PartnerMe? Me => Session.Me;

    /// <summary>The entries follow the session, so sending the onboarding updates them at once.</summary>
    protected override void OnInitialized() => Session.Changed += OnSessionChanged;

    private void OnSessionChanged() => _ = InvokeAsync(StateHasChanged);

    public void Dispose() => Session.Changed -= OnSessionChanged;
}
