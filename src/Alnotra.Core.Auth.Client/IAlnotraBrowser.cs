using System;
using System.Threading;
using System.Threading.Tasks;

namespace Alnotra.Core.Auth.Client;

/// <summary>
/// Abstraction over an interactive browser session. Implementations should open
/// the authorize URL in the user's browser (or equivalent) and return the full
/// callback URL that the identity provider redirected to after successful login.
/// </summary>
public interface IAlnotraBrowser
{
    /// <summary>
    /// Launch an interactive login at <paramref name="authorizeUrl"/> and wait
    /// for the identity provider to redirect back to
    /// <paramref name="redirectUri"/>. Returns the full redirect URL (including
    /// query string) as seen by the browser.
    /// </summary>
    Task<Uri> AuthenticateAsync(Uri authorizeUrl, Uri redirectUri, CancellationToken ct);
}
