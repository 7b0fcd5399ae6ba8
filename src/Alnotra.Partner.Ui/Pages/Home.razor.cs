using Alnotra.Partner.Ui.Services;

namespace Alnotra.Partner.Ui.Pages;

/// <summary>
/// Where the app opens: how the partner's business stands today, and what is due today, with a
/// follow-up marked done where it is listed.
/// </summary>
public partial class Home : PartnerPage
{
    private PartnerHomeTiles? tiles;
    private List<TodayItem> today = [];

    /// <summary>
    /// The tiles and the day's list are read one after the other; either failing shows the retry
    /// state for the page.
    /// </summary>
    protected override async Task LoadAsync()
    {
        tiles = await Api.HomeAsync();
        today = await Api.TodayAsync();
    }

    /// <summary>The page reloads afterwards, so the follow-up leaves the list and the count.</summary>
    private Task DoneAsync(Guid followUpId) => ActAsync(() => Api.FollowUpDoneAsync(followUpId), "Marked done.");

    private static string Count(int n) => n.ToString(System.Globalization.CultureInfo.InvariantCulture);

    /// <summary>
    /// An item opens what it is about: the prospect first, then the customer, then the demos. An
    /// item about none of them is not a link.
    /// </summary>
    private static string? Link(TodayItem item) =>
        item.LeadId is { } lead ? $"/prospects/{lead}"
        : item.OrganisationId is { } org ? $"/customers/{org}"
        : item.DemoId is not null ? "/demos"
        : null;
}
