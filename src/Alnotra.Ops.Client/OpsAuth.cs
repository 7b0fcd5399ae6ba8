using System.Text.Json;
using Alnotra.Core.Auth.Client;
using Alnotra.Ops.Contracts;

namespace Alnotra.Ops.Client;

/// <summary>The app's sign-in: the credential steps and the tokens they end in.</summary>
public sealed class OpsAuth
{
    /// <summary>
    /// These keys locate the saved token JSON and the device id in the token store. Renaming either
    /// one loses what was saved under the old name.
    /// </summary>
    private const string StoreKey = "ops.auth";
    private const string DeviceKey = "ops.device";

    private readonly HttpClient _http;
    private readonly OpsServer _server;
    private readonly ITokenStore _store;
    private readonly OpsAppOptions _options;
    /// <summary>
    /// This serialises renewing and forgetting, so one refresh token is never spent by two callers
    /// at once, and a sign-out cannot interleave with a renewal that would store tokens again.
    /// </summary>
    private readonly SemaphoreSlim _gate = new(1, 1);

    public OpsAuth(HttpClient http, OpsServer server, ITokenStore store, OpsAppOptions options)
    {
        _http = http;
        _server = server;
        _store = store;
        _options = options;
    }

    /// <summary>Fires when signed in or out, with the reason sign-in ended, if it ended.</summary>
    public event Action<string?>? Changed;

    public bool IsSignedIn => _tokens is not null;
    public AlnotraTokenClaims? Claims => _tokens?.Claims;
    public bool IsStaff => Claims?.IsStaff ?? false;
    /// <summary>Why the admin was last signed out without choosing it.</summary>
    public string? LastSignOutReason { get; private set; }

    private AlnotraTokens? _tokens;
    private string? _deviceId;
    private bool _loaded;

    /// <summary>
    /// A new options object is built on every use, so a change of the current server's identity URL
    /// takes effect on the next call. Trimming and then appending gives the authority exactly one
    /// trailing "/".
    /// </summary>
    private AlnotraAuthClientOptions ClientOptions => new()
    {
        Authority = _server.Current.IdentityUrl.TrimEnd('/') + "/",
        ClientId = _options.ClientId,
        RedirectUri = _options.RedirectUri,
        Scope = _options.Scope
    };

    /// <summary>The credential client.</summary>
    public AlnotraNativeSignInClient Native =>
        new(_http, ClientOptions);

    /// <summary>
    /// The token client is built the same way, so renewal also follows the current server.
    /// </summary>
    private AlnotraAuthClient Tokens => new(_http, ClientOptions);

    /// <summary>Read the remembered sign-in once.</summary>
    public async Task LoadAsync()
    {
        // The flag is set before the read, so even a failed read is never retried. Later calls use
        // whatever _tokens holds.
        if (_loaded) return;
        _loaded = true;
        try
        {
            var json = await _store.GetAsync(StoreKey);
            if (!string.IsNullOrEmpty(json))
                _tokens = JsonSerializer.Deserialize<AlnotraTokens>(json);
        }
        catch (Exception ex) when (ex is JsonException or NotSupportedException or InvalidOperationException)
        {
            // Stored JSON that no longer deserialises counts as signed out rather than as an
            // error.
            _tokens = null;
        }
    }

    /// <summary>The device id to present in credential transactions.</summary>
    public async Task<string> DeviceIdAsync()
    {
        // The id is made once per store and then reused, so every credential transaction from this
        // device presents the same id. An empty stored value counts as missing.
        if (_deviceId is not null) return _deviceId;
        _deviceId = await _store.GetAsync(DeviceKey);
        if (string.IsNullOrEmpty(_deviceId))
        {
            _deviceId = AlnotraNativeSignInClient.NewDeviceId();
            await _store.SetAsync(DeviceKey, _deviceId);
        }
        return _deviceId;
    }

    /// <summary>The name this device signs in under.</summary>
    public string? DeviceName => _options.DeviceName;

    /// <summary>Start a password attempt.</summary>
    public async Task<AlnotraNativeStep> StartPasswordAsync(
        string identifier, string password, CancellationToken ct = default) =>
        await Call(async () =>
        {
            var device = await DeviceIdAsync();
            // The identifier is trimmed so stray whitespace does not fail the lookup. The password
            // is passed as typed, because spaces can be part of it.
            return await Native.StartWithPasswordAsync(device, identifier.Trim(), password, true, DeviceName, ct: ct);
        });

    /// <summary>Start a one-time-code sign-in.</summary>
    public async Task<AlnotraNativeStep> StartOtpAsync(
        string identifier, string channel, CancellationToken ct = default) =>
        await Call(async () =>
        {
            var device = await DeviceIdAsync();
            return await Native.StartWithOtpAsync(device, identifier.Trim(), channel, true, DeviceName, ct: ct);
        });

    public Task<AlnotraNativeStep> ResendOtpAsync(string transaction, string channel, CancellationToken ct = default) =>
        Call(() => Native.ResendOtpAsync(transaction, channel, ct));

    /// <summary>
    /// Codes are trimmed so whitespace around a typed or pasted code does not fail it.
    /// </summary>
    public Task<AlnotraNativeStep> VerifyOtpAsync(string transaction, string code, CancellationToken ct = default) =>
        Call(() => Native.VerifyOtpAsync(transaction, code.Trim(), ct));

    public Task<AlnotraNativeStep> VerifyMfaAsync(string transaction, string code, bool trustDevice, CancellationToken ct = default) =>
        Call(() => Native.VerifyMfaAsync(transaction, code.Trim(), trustDevice, ct));

    public Task<AlnotraNativeStep> VerifyRecoveryCodeAsync(string transaction, string code, bool trustDevice, CancellationToken ct = default) =>
        Call(() => Native.VerifyRecoveryCodeAsync(transaction, code.Trim(), trustDevice, ct));

    public Task<AlnotraNativeStep> BeginMfaSetupAsync(string transaction, CancellationToken ct = default) =>
        Call(() => Native.BeginMfaSetupAsync(transaction, ct));

    public Task<AlnotraNativeStep> ConfirmMfaSetupAsync(string transaction, string code, CancellationToken ct = default) =>
        Call(() => Native.ConfirmMfaSetupAsync(transaction, code.Trim(), ct));

    /// <summary>
    /// Passwords are passed untrimmed, as in StartPasswordAsync.
    /// </summary>
    public Task<AlnotraNativeStep> ChangePasswordAsync(string transaction, string password, string confirm, CancellationToken ct = default) =>
        Call(() => Native.ChangePasswordAsync(transaction, password, confirm, ct));

    public Task<AlnotraNativeStep> ChooseWorkspaceAsync(string transaction, Guid tenantId, CancellationToken ct = default) =>
        Call(() => Native.ChooseWorkspaceAsync(transaction, tenantId, ct));

    public async Task<AlnotraNativeStep> StartPasswordResetAsync(
        string identifier, string channel, CancellationToken ct = default) =>
        await Call(async () =>
        {
            var device = await DeviceIdAsync();
            return await Native.StartPasswordResetAsync(device, identifier.Trim(), channel, ct);
        });

    public Task<AlnotraNativeStep> FinishPasswordResetAsync(
        string transaction, string code, string password, string confirm, CancellationToken ct = default) =>
        Call(() => Native.FinishPasswordResetAsync(transaction, code.Trim(), password, confirm, ct));

    /// <summary>Finish a sign-in the credential client has reached Ready on.</summary>
    public async Task CompleteAsync(AlnotraNativeStep ready, CancellationToken ct = default)
    {
        // A Ready step without a ticket cannot be redeemed. It fails as a 400 with an app code
        // before any network call.
        if (ready.Ticket is null)
            throw new OpsApiException("Alnotra did not send a sign-in ticket. Try again.", "app.no_ticket", 400);

        var tokens = await Call(() => Native.RedeemTicketAsync(ready.Ticket, ct));
        // The tokens are stored before Changed fires, so listeners that ask for a token find one.
        // The old sign-out reason is cleared because this sign-in replaces it.
        await KeepAsync(tokens);
        LastSignOutReason = null;
        Changed?.Invoke(null);
    }

    /// <summary>
    /// The current access token, renewed if it is close to dying. Null when
    /// there is no sign-in left to use.
    /// </summary>
    public async Task<string?> AccessTokenAsync(CancellationToken ct = default)
    {
        await LoadAsync();
        var tokens = _tokens;
        if (tokens is null) return null;
        // A token with more than a minute left is used as it is. Within that minute, or once
        // expired, it is renewed first so a call does not go out on a dying token.
        if (!tokens.ExpiresWithin(TimeSpan.FromMinutes(1))) return tokens.AccessToken;
        // _tokens is read again because RefreshAsync replaces it; the local copy still holds the
        // old token. Null means renewal ended the sign-in.
        return await RefreshAsync(tokens.AccessToken, ct) ? _tokens?.AccessToken : null;
    }

    /// <summary>
    /// Renew the access token after the server has refused one. Returns true
    /// when the caller should try again with what it now has.
    /// </summary>
    public async Task<bool> RefreshAsync(string? staleAccessToken, CancellationToken ct = default)
    {
        await _gate.WaitAsync(ct);
        try
        {
            // Example: two calls both get 401 with token A. The first renews to B. The second
            // finds B here, differing from A with over a minute left, and returns true without
            // spending the refresh token again.
            var current = _tokens;
            // Someone else already signed out, so there is nothing to renew.
            if (current is null) return false;

            // Another of our calls may already have renewed it while we waited.
            if (current.AccessToken != staleAccessToken && !current.ExpiresWithin(TimeSpan.FromMinutes(1)))
                return true;

            // Without a refresh token the sign-in cannot be renewed, so it ends now and the reason
            // is shown.
            if (string.IsNullOrEmpty(current.RefreshToken))
            {
                await ForgetCoreAsync("Your sign-in has ended. Please sign in again.");
                return false;
            }

            try
            {
                var renewed = await Tokens.RefreshAsync(current.RefreshToken, ct);
                await KeepAsync(renewed);
                return true;
            }
            catch (AlnotraSignInException ex) when (ex.MustSignInAgain)
            {
                // Only refusals flagged MustSignInAgain end the sign-in. Other sign-in exceptions
                // propagate with the tokens kept.
                await ForgetCoreAsync("Your sign-in has ended (" + (ex.Description ?? ex.Error) + "). Please sign in again.");
                return false;
            }
            catch (HttpRequestException unreachable)
            {
                // A network problem is not the same as a refused sign-in.
                throw new OpsApiException(
                    "Alnotra could not be reached to renew your sign-in. Check the connection and try again.",
                    "app.offline", 0, unreachable);
            }
        }
        finally
        {
            _gate.Release();
        }
    }

    /// <summary>End this sign-in, here and at Alnotra.</summary>
    public async Task SignOutAsync()
    {
        // Telling Alnotra is best effort and runs outside the gate. Only network failures and
        // timeouts are swallowed, and the local sign-in is forgotten either way.
        var tokens = _tokens;
        if (tokens is not null)
        {
            try { await Native.SignOutAsync(tokens.AccessToken); }
            catch (Exception ex) when (ex is HttpRequestException or TaskCanceledException) { }
        }
        // Forgetting runs under the gate so it cannot race a renewal that would store tokens
        // again.
        await _gate.WaitAsync();
        try { await ForgetCoreAsync(null); }
        finally { _gate.Release(); }
    }

    /// <summary>Forget this sign-in because Alnotra refused it.</summary>
    public async Task ForgetAsync(string? reason)
    {
        await _gate.WaitAsync();
        try { await ForgetCoreAsync(reason); }
        finally { _gate.Release(); }
    }

    /// <summary>
    /// Callers must hold _gate. A null reason means the operator chose to sign out. Writing null to
    /// the store clears the saved entry.
    /// </summary>
    private async Task ForgetCoreAsync(string? reason)
    {
        _tokens = null;
        LastSignOutReason = reason;
        await _store.SetAsync(StoreKey, null);
        Changed?.Invoke(reason);
    }

    private async Task KeepAsync(AlnotraTokens tokens)
    {
        // Memory is updated before the store, so calls in this session see the new tokens at once.
        // The next LoadAsync reads this JSON back.
        _tokens = tokens;
        await _store.SetAsync(StoreKey, JsonSerializer.Serialize(tokens));
    }

    /// <summary>Run a credential call, telling Alnotra's own refusal apart from the wire's.</summary>
    private static async Task<T> Call<T>(Func<Task<T>> run)
    {
        // Alnotra refusals become 400 carrying Alnotra's error code, and network failures and timeouts
        // become status 0 "app.offline". Any other exception passes through unchanged.
        try { return await run(); }
        catch (AlnotraSignInException ex)
        {
            // Keep Alnotra's own words when it gave some.
            throw new OpsApiException(Explain(ex), ex.Error, 400, ex);
        }
        catch (HttpRequestException unreachable)
        {
            throw new OpsApiException(
                "Alnotra could not be reached. Check the internet connection (and, for a development server, the address in Settings).",
                "app.offline", 0, unreachable);
        }
        catch (TaskCanceledException timedOut)
        {
            throw new OpsApiException("Alnotra took too long to answer. Try again.", "app.offline", 0, timedOut);
        }
    }

    /// <summary>A human reading of a credential refusal.</summary>
    public static string Explain(AlnotraSignInException ex) => ex.Error switch
    {
        "slow_down" => ex.Description ?? "Too many attempts. Wait a minute and try again.",
        "invalid_grant" => ex.Description ?? "That did not work. Check what you typed and try again.",
        "unauthorized_client" =>
            "This app is not registered with this Alnotra yet (client alnotra-ops-app). Ask the platform team.",
        "unsupported_grant_type" =>
            "This Alnotra does not allow app sign-in for this account.",
        _ => ex.Description ?? "Sign-in did not work. Try again."
    };
}
