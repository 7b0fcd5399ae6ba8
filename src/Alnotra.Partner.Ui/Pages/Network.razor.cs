/*
 * Backs the /network page, which lists the partners below this one and lets this partner invite a
 * new one. Rows load through Api, and the area list loads only when the add form first opens. Each
 * call goes through ActAsync, and its true result decides whether the form resets.
 */
using Microsoft.AspNetCore.Components;
using Alnotra.Partner.Ui.Services;

namespace Alnotra.Partner.Ui.Pages;

/// <summary>This partner's own view of who sells below them.</summary>
[Route("/network")]
public partial class Network : PartnerPage
{
    static readonly IReadOnlyList<(PartnerLevel, string)> Levels =
    [
        (PartnerLevel.Local, "Local partner (a city)"),
        (PartnerLevel.Territory, "Territory partner")
    ];

    List<BelowSummary> rows = [];
    AddableAreas? areas;
    SponsoredStatus? status;
    bool adding;
    PartnerLevel level = PartnerLevel.Local;
    int areaId;
    int cityId;
    string? firm;
    string? contact;
    string isd = "+91";
    string? mobile;
    string? email;

    protected override async Task LoadAsync() =>
        rows = await Api.NetworkAsync();

    async Task OpenAddAsync()
    {
        adding = !adding;
        // Areas are fetched only on the first opening and then reused, so toggling the form again
        // does not re-fetch them.
        if (adding && areas == null)
            await ActAsync(async () => areas = await Api.AreasAsync());
    }

    Task StatusAsync(Guid id) => ActAsync(async () => status = await Api.SponsoredAsync(id));

    async Task AddAsync()
    {
        // A territory partner sends areaId, while a local partner sends a one-city list only when
        // a city is chosen (cityId above zero).
        var req = new NewNetworkPartner(level, firm!, contact!, isd, mobile!, email,
            level == PartnerLevel.Territory ? areaId : null,
            level == PartnerLevel.Local && cityId > 0 ? [cityId] : null);
        if (await ActAsync(() => Api.AddPartnerAsync(req),
                $"{firm} invited. Alnotra activates them after their KYC."))
        {
            adding = false;
            // Level, dialling code, area and city are kept for the next invite.
            firm = contact = mobile = email = null;
        }
    }
}
