using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Components;
using System.Security.Claims;

namespace Alnotra.Ops.Ui.Services;

/// <summary>The app's <see cref="HttpContext"/> — a stand-in for the request a page would have
/// had on a server.</summary>
///
/// <remarks>
/// <para>Its request reports the current path relative to the app's base, the form just posted,
/// the virtual host "app" and the app's user agent; its user is the session's user.</para>
/// </remarks>
public sealed class ScreenContext
{
    private readonly OpsAuthenticationState _auth;
    private readonly NavigationManager _nav;

    /// <summary>Builds the context over the app's session and navigation.</summary>
    public ScreenContext(OpsAuthenticationState auth, NavigationManager nav)
    {
        _auth = auth;
        _nav = nav;

        // Path and form are delegates, so each read reflects the current address and posted form.
        // A base-relative "orders/7" reads as "/orders/7".
        var request = new HttpRequest(
            () => "/" + nav.ToBaseRelativePath(nav.Uri),
            () => FormBus.Current,
            "app")
        {
            Headers = { UserAgent = "Alnotra Ops app" },
        };
        // The user is taken once here; Renew refreshes it.
        Current = new HttpContext(request, auth.User, CancellationToken.None);
    }

    /// <summary>The context a screen reads.</summary>
    public HttpContext Current { get; }

    /// <summary>Resets the context for a new render: clears the posted form, takes the session's
    /// current user and sets the status back to 200.</summary>
    public HttpContext Renew()
    {
        // FormBus is static, so this clears the posted form for every scope, not only this one.
        FormBus.Clear();
        Current.User = _auth.User;
        Current.Response.StatusCode = 200;
        return Current;
    }
}
