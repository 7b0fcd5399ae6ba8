using Microsoft.AspNetCore.Components.Authorization;
using System.Security.Claims;

namespace Alnotra.Ops.Ui.Services;

/// <summary>The session, as the app's authentication system reports it — where there is one.</summary>
///
/// <remarks>
/// <para>The app sets the signed-in user itself, and every component that depends on the
/// authentication state is notified when it changes.</para>
/// </remarks>
public sealed class OpsAuthenticationState : AuthenticationStateProvider
{
    /// <summary>
    /// An identity without an authentication type reports IsAuthenticated false, so the app starts
    /// signed out.
    /// </summary>
    private ClaimsPrincipal _user = new(new ClaimsIdentity());

    /// <summary>The current session's user — unauthenticated where there is none.</summary>
    public ClaimsPrincipal User => _user;

    /// <summary>Records the session's user — notifying every component, so a page that depends on the session re-renders.</summary>
    public void Set(ClaimsPrincipal user)
    {
        _user = user;
        // The field is set before notifying, so a handler calling GetAuthenticationStateAsync
        // already gets the new user.
        NotifyAuthenticationStateChanged(Task.FromResult(new AuthenticationState(user)));
    }

    /// <summary>Clears the session.</summary>
    public void Clear() => Set(new ClaimsPrincipal(new ClaimsIdentity()));

    /// <inheritdoc/>
    public override Task<AuthenticationState> GetAuthenticationStateAsync()
        => Task.FromResult(new AuthenticationState(_user));
}
