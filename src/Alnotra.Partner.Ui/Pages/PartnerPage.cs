using Alnotra.Ops.Contracts;
using Alnotra.Partner.Ui.Services;
using Microsoft.AspNetCore.Components;

namespace Alnotra.Partner.Ui.Pages;

/// <summary>
/// The shared shape of every partner page: load the signed-in partner's data, show a busy state, surface
/// an offline or error state instead of a blank screen, and place dates in Indian time.
/// </summary>
public abstract  class PartnerPage : ComponentBase
{
    [Inject] protected PartnerApi Api { get; set; } = null!;
    [Inject] protected PartnerSession Session { get; set; } = null!;
    [Inject] protected NavigationManager Nav { get; set; } = null!;
    [Inject] protected IPartnerDevice Device { get; set; } = null!;

    /// <summary>The signed-in partner, kept current by <see cref="PartnerSession"/>.</summary>
    protected PartnerMe Me => Session.Me;

    /// <summary>The partner desk is used in India, so days are read in Indian time.</summary>
    static readonly TimeZoneInfo IndiaZone = FindIndia();

    /// <summary>True until the first load finishes, so a page never flashes its empty state.</summary>
    protected bool Loading { get; set; } = true;

    /// <summary>A read that failed, kept so the page can show its retry state.</summary>
    protected Exception? LoadError { get; set; }

    /// <summary>The last problem a button's action hit, shown inline next to that button's output.</summary>
    protected string? Problem { get; set; }

    /// <summary>The last successful action's confirmation, shown inline next to that button's output.</summary>
    protected string? Notice { get; set; }

    /// <summary>True while a button's action is in flight, so it cannot be pressed twice.</summary>
    protected bool Working { get; set; }

    /// <summary>
    /// The first load takes the same path as retry, so its errors land in LoadError either way.
    /// </summary>
    protected override async Task OnInitializedAsync() => await ReloadAsync();

    protected async Task ReloadAsync()
    {
        Loading = true;
        LoadError = null;
        try
        {
            await LoadAsync();
        }
        catch (OpsApiException ex)
        {
            // Only OpsApiException is kept for the retry state. Any other exception propagates out
            // of the load.
            LoadError = ex;
        }
        finally
        {
            Loading = false;
        }
    }

    /// <summary>Override to load this page's data. Reads go through <see cref="Api"/>.</summary>
    protected virtual Task LoadAsync() => Task.CompletedTask;

    /// <summary>
    /// Runs a partner's press and reports what happened where the press was, reloading the page's data
    /// afterwards unless told not to.
    ///
    /// Offline has to read as <em>offline</em>: the partner tries again when they get a signal, rather
    /// than being shown a generic server error.
    /// </summary>
    protected async Task<bool> ActAsync(Func<Task> action, string? done = null, bool reload = true)
    {
        // A press that arrives while another is running returns false and does nothing.
        if (Working) return false;
        Working = true;
        Problem = null;
        Notice = null;
        // Renders the busy state and the cleared messages before the action is awaited.
        StateHasChanged();

        try
        {
            await action();
            Notice = done;
            // Calls LoadAsync, not ReloadAsync, so the page does not drop back to its busy state.
            // If this reload throws, the press reports a Problem and returns false although the
            // action already ran, and the Notice stays set.
            if (reload) await LoadAsync();
            return true;
        }
        catch (OpsApiException ex)
        {
            Problem = ex.IsOffline ? "No connection to Alnotra. Try again when you have a signal." : ex.Message;
            return false;
        }
        finally
        {
            Working = false;
            StateHasChanged();
        }
    }

    /// <summary>Renders a UTC instant on the partner's clock.</summary>
    protected static string Ist(DateTime? utc, string format = "d MMM, h:mm tt") =>
        utc is null ? "-" : TimeZoneInfo
            .ConvertTimeFromUtc(DateTime.SpecifyKind(utc.Value, DateTimeKind.Utc), IndiaZone)
            .ToString(format, System.Globalization.CultureInfo.InvariantCulture);

    /// <summary>
    /// A DateOnly carries no zone, so it is formatted as stored, with no conversion to Indian time.
    /// </summary>
    protected static string Day(DateOnly? d) =>
        d?.ToString("d MMM yyyy", System.Globalization.CultureInfo.InvariantCulture) ?? "-";

    /// <summary>Whole rupees, Indian grouping.</summary>
    protected static string Rupees(decimal amount) =>
        "₹" + amount.ToString("#,##,##0", System.Globalization.CultureInfo.GetCultureInfo("en-IN"));

    /// <summary>Today, in the timezone the partner works in.</summary>
    protected static DateOnly TodayIst =>
        DateOnly.FromDateTime(TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, IndiaZone));

    // Accept both zone ids for the same zone. Linux zoneinfo uses the IANA form "Asia/Kolkata"; Windows
    // uses "India Standard Time". Trying both keeps IST rendering correctly on a Linux host, where the
    // Windows id throws TimeZoneNotFoundException — which would otherwise fail the static initialiser
    // for every partner page.
    static TimeZoneInfo FindIndia()
    {
        foreach (var id in new[] { "Asia/Kolkata", "India Standard Time" })
        {
            try { return TimeZoneInfo.FindSystemTimeZoneById(id); }
            catch (TimeZoneNotFoundException) { }
        }

        // This is the last resort when neither id is installed: a fixed offset of 330 minutes,
        // which is UTC+5:30. India keeps no daylight saving, so a fixed offset gives the same
        // times.
        return TimeZoneInfo.CreateCustomTimeZone("IST", TimeSpan.FromMinutes(330), "IST", "IST");
    }
}
