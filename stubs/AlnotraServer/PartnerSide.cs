// A stand-in for the Alnotra server, for development only; not the product.
using System.Net;
using Alnotra.Stubs.AlnotraServer;

/// <summary>
/// The partner side of the stand-in: its state and operations, and the plain pages its links lead
/// to (a staff ID check, an invitation, a presentation summary, a demo).
/// </summary>
public partial class Program
{
    static partial void AddPartnerSide(WebApplicationBuilder builder)
    {
        builder.Services.AddSingleton<PartnerState>();
        builder.Services.AddSingleton<PartnerOperations>();
    }

    static partial void MapPartnerSide(WebApplication app, string host)
    {
        app.Services.GetRequiredService<PartnerOperations>().Register(app.Services.GetRequiredService<Gateway>());
        var state = app.Services.GetRequiredService<PartnerState>();
        var registry = app.Services.GetRequiredService<Registry>();

        app.MapGet("/verify/{code}", (string code) =>
        {
            lock (Registry.Gate)
            {
                var found = state.Firms.SelectMany(f => f.Staff.Select(s => (Firm: f, Staff: s)))
                    .FirstOrDefault(x => string.Equals(x.Staff.StaffCode, code, StringComparison.OrdinalIgnoreCase));
                return found.Staff is null
                    ? Page("Not an Alnotra partner ID", $"No partner staff member carries the ID {code}.", 404)
                    : Page("Alnotra partner ID", $"{registry.Get(found.Staff.AccountId)?.Name}, {Registry.RoleName(found.Staff.Role)} at " +
                        $"{found.Firm.Name} ({found.Firm.Code}). ID {found.Staff.StaffCode}: {found.Staff.Status}.");
            }
        }).RequireHost(host);

        app.MapGet("/invite/{token}", (string token) =>
        {
            lock (Registry.Gate)
            {
                var found = state.Firms.SelectMany(f => f.Staff.Select(s => (Firm: f, Staff: s)))
                    .FirstOrDefault(x => x.Staff.InviteToken == token);
                var account = found.Staff is null ? null : registry.Get(found.Staff.AccountId);
                return account is null
                    ? Page("Invitation not found", "This invitation is not known here.", 404)
                    : Page($"Join {found.Firm.Name}", $"Hello {account.Name}. {found.Firm.Name} has added you as " +
                        $"{Registry.RoleName(found.Staff.Role)}. Install the Alnotra Partner app and sign in with a code sent to {account.Phone}.");
            }
        }).RequireHost(host);

        app.MapGet("/s/{token}", (string token) =>
        {
            lock (Registry.Gate)
            {
                var found = state.Firms.SelectMany(f => f.Presentations.Select(p => (Firm: f, Presentation: p)))
                    .FirstOrDefault(x => x.Presentation.LinkToken == token);
                if (found.Presentation is null) return Page("Summary not found", "This summary link is not known here.", 404);
                var p = found.Presentation.Input;
                var deck = state.Decks.FirstOrDefault(d => d.Seed.VersionId == p.VersionId);
                var minutes = Math.Max(1, (int)Math.Round((p.EndedAtUtc - p.StartedAtUtc).TotalMinutes));
                return Page($"{deck?.Seed.Title ?? "Presentation"}",
                    $"{(found.Presentation.Customer is { } c ? c + ", " : "")}{registry.Get(found.Presentation.StaffId)?.Name} of {found.Firm.Name} " +
                    $"showed you {deck?.Seed.Title} ({p.Slides.Count} slide{(p.Slides.Count == 1 ? "" : "s")}, about {minutes} minute{(minutes == 1 ? "" : "s")}).");
            }
        }).RequireHost(host);

        app.MapGet("/demo/{id:guid}", (Guid id) =>
        {
            lock (Registry.Gate)
            {
                var demo = state.Firms.SelectMany(f => f.Demos).FirstOrDefault(d => d.Id == id);
                return demo is null
                    ? Page("Demo not found", "This demo has been closed.", 404)
                    : Page($"{demo.Product} demo", $"The {demo.Product} demo for {demo.BusinessName}, open until {demo.EndsAtUtc:d MMM yyyy} (UTC). " +
                        "The product itself is not part of this stand-in.");
            }
        }).RequireHost(host);
    }

    static IResult Page(string title, string text, int status = 200) => Results.Content(
        $"<!doctype html><meta charset=\"utf-8\"><title>{WebUtility.HtmlEncode(title)}</title>" +
        $"<h1>{WebUtility.HtmlEncode(title)}</h1><p>{WebUtility.HtmlEncode(text)}</p>" +
        "<p><small>Alnotra server stand-in (development)</small></p>",
        "text/html; charset=utf-8", statusCode: status);
}
