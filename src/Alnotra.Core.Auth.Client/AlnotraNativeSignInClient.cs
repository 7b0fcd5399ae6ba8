using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Alnotra.Core.Auth.Client;

/// <summary>
/// Native client for Alnotra sign-in.
/// Drives the challenge machine over <c>/native/v1</c>, completes verified
/// login tickets through Alnotra's native token grant, and reads account state
/// with the resulting access token.
/// </summary>
/// <remarks>
/// The caller sends each answer (a password, an OTP code, an invitation
/// token) and branches on the returned <see cref="AlnotraNativeStep"/>.
/// There is no browser and no redirect.
/// </remarks>
public sealed class AlnotraNativeSignInClient
{
    /// <summary>Grant type of the native ticket-redemption flow.</summary>
    public const string NativeGrantType = "urn:alnotra:grant-type:native";

    /// <summary>
    /// Web defaults make reads case-insensitive. The snake_case policies map PascalCase members
    /// such as RecoveryCodes to recovery_codes, and leave the anonymous bodies' names like
    /// client_id unchanged. WhenWritingNull drops null members, so an unset device_name,
    /// tenant_hint or channel is sent as no key at all.
    /// </summary>
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web)
    {
        PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower,
        DictionaryKeyPolicy = JsonNamingPolicy.SnakeCaseLower,
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
    };

    private readonly HttpClient _http;
    private readonly AlnotraAuthClientOptions _options;
    private readonly TimeProvider _time;

    /// <summary>Creates the native client.</summary>
    /// <param name="http">HTTP client used for the requests.</param>
    /// <param name="options">Authority and OAuth client settings.</param>
    /// <param name="time">
    /// Clock for the token expiry. Defaults to <see cref="TimeProvider.System"/>;
    /// pass a fake in tests so expiry does not depend on the wall clock.
    /// </param>
    public AlnotraNativeSignInClient(HttpClient http, AlnotraAuthClientOptions options, TimeProvider? time = null)
    {
        ArgumentNullException.ThrowIfNull(http);
        ArgumentNullException.ThrowIfNull(options);
        // ClientId goes into every challenge start, the lookups query and the token form, so a
        // blank value is rejected here instead of on the first call.
        if (string.IsNullOrWhiteSpace(options.ClientId))
        {
            throw new ArgumentException("ClientId is required.", nameof(options));
        }
        _http = http;
        _options = options;
        // Without a clock, expiry is computed from the system time.
        _time = time ?? TimeProvider.System;
    }

    /// <summary>
    /// Appends a missing trailing slash, so an authority ending in "/auth" becomes "/auth/". The
    /// relative paths then join as a segment instead of producing "/authnative/v1".
    /// </summary>
    private string Authority => _options.Authority.EndsWith('/') ? _options.Authority : _options.Authority + "/";

    /// <summary>Generates a device id: 48 lowercase hex characters.</summary>
    public static string NewDeviceId() =>
        Convert.ToHexString(System.Security.Cryptography.RandomNumberGenerator.GetBytes(24)).ToLowerInvariant();

    /// <summary>Starts the challenge with a password.</summary>
    /// <param name="tenantHint">
    /// Product workspace slug or tenant id (GUID).
    /// </param>
    public Task<AlnotraNativeStep> StartWithPasswordAsync(string deviceId, string identifier, string password, bool persistent = true, string? deviceName = null, string? tenantHint = null, CancellationToken ct = default) =>
        StepAsync("signin/password", new
        {
            client_id = _options.ClientId,
            device_id = deviceId,
            device_name = deviceName,
            identifier,
            password,
            persistent,
            tenant_hint = tenantHint,
        }, ct);

    /// <summary>Starts the challenge with an OTP; Alnotra sends the code.</summary>
    /// <param name="channel">
    /// Code destination: <c>phone</c>, <c>email</c>, or <c>auto</c>.
    /// </param>
    public Task<AlnotraNativeStep> StartWithOtpAsync(string deviceId, string identifier, string? channel = null, bool persistent = true, string? deviceName = null, string? tenantHint = null, CancellationToken ct = default) =>
        StepAsync("signin/otp/start", new
        {
            client_id = _options.ClientId,
            device_id = deviceId,
            device_name = deviceName,
            identifier,
            channel,
            persistent,
            tenant_hint = tenantHint,
        }, ct);

    /// <summary>Resends the code; the channel may differ from the first send.</summary>
    public Task<AlnotraNativeStep> ResendOtpAsync(string transaction, string? channel = null, CancellationToken ct = default) =>
        StepAsync("signin/otp/resend", new { transaction, channel }, ct);

    /// <summary>Submits the OTP code.</summary>
    public Task<AlnotraNativeStep> VerifyOtpAsync(string transaction, string code, CancellationToken ct = default) =>
        StepAsync("signin/otp/verify", new { transaction, code }, ct);

    /// <summary>Answers a multi-factor challenge.</summary>
    public Task<AlnotraNativeStep> VerifyMfaAsync(string transaction, string code, bool trustDevice = false, CancellationToken ct = default) =>
        StepAsync("signin/mfa", new { transaction, code, trust_device = trustDevice }, ct);

    /// <summary>Spends a recovery code instead of an authenticator code.</summary>
    public Task<AlnotraNativeStep> VerifyRecoveryCodeAsync(string transaction, string recoveryCode, bool trustDevice = false, CancellationToken ct = default) =>
        StepAsync("signin/mfa", new { transaction, recovery_code = recoveryCode, trust_device = trustDevice }, ct);

    /// <summary>Starts authenticator enrollment during sign-in.</summary>
    public Task<AlnotraNativeStep> BeginMfaSetupAsync(string transaction, CancellationToken ct = default) =>
        StepAsync("signin/mfa/setup/begin", new { transaction }, ct);

    /// <summary>Confirms enrollment and returns <see cref="AlnotraNativeStep.RecoveryCodes"/>.</summary>
    public Task<AlnotraNativeStep> ConfirmMfaSetupAsync(string transaction, string code, CancellationToken ct = default) =>
        StepAsync("signin/mfa/setup/confirm", new { transaction, code }, ct);

    /// <summary>Sets the new password when sign-in requires a change.</summary>
    public Task<AlnotraNativeStep> ChangePasswordAsync(string transaction, string newPassword, string confirm, CancellationToken ct = default) =>
        StepAsync("signin/password/change", new { transaction, new_password = newPassword, confirm }, ct);

    /// <summary>Picks the workspace to enter.</summary>
    public Task<AlnotraNativeStep> ChooseWorkspaceAsync(string transaction, Guid tenantId, CancellationToken ct = default) =>
        StepAsync("signin/workspace", new { transaction, tenant_id = tenantId }, ct);

    /// <summary>Starts a password reset.</summary>
    /// <param name="channel">
    /// Code destination: <c>phone</c>, <c>email</c>, or <c>auto</c>.
    /// </param>
    public Task<AlnotraNativeStep> StartPasswordResetAsync(string deviceId, string identifier, string? channel = null, CancellationToken ct = default) =>
        StepAsync("password/reset/start", new { client_id = _options.ClientId, device_id = deviceId, identifier, channel }, ct);

    /// <summary>Submits the reset code and the new password.</summary>
    public Task<AlnotraNativeStep> FinishPasswordResetAsync(string transaction, string code, string newPassword, string confirm, CancellationToken ct = default) =>
        StepAsync("password/reset/finish", new { transaction, code, new_password = newPassword, confirm }, ct);

    /// <summary>
    /// Starts native workspace signup.
    /// <paramref name="channel"/> is <c>phone</c>, <c>email</c>, or <c>auto</c>.
    /// </summary>
    public Task<AlnotraNativeStep> StartSignUpAsync(string deviceId, string fullName, string phone, string? email, string channel, string productCode, string? deviceName = null, CancellationToken ct = default) =>
        StepAsync("signup/start", new
        {
            client_id = _options.ClientId,
            device_id = deviceId,
            device_name = deviceName,
            full_name = fullName,
            phone,
            email,
            channel,
            product_code = productCode,
            accept_terms = true,
        }, ct);

    /// <summary>Resends the signup code; the channel may differ from the first send.</summary>
    public Task<AlnotraNativeStep> ResendSignUpCodeAsync(string transaction, string? channel = null, CancellationToken ct = default) =>
        StepAsync("signup/resend", new { transaction, channel }, ct);

    /// <summary>Verifies the signup code.</summary>
    public Task<AlnotraNativeStep> VerifySignUpAsync(string transaction, string code, CancellationToken ct = default) =>
        StepAsync("signup/verify", new { transaction, code }, ct);

    /// <summary>
    /// Creates the workspace. <c>null</c> fields omit the key so the
    /// server applies its default.
    /// </summary>
    public Task<AlnotraNativeStep> CreateWorkspaceAsync(string transaction, AlnotraNativeWorkspaceInput input, CancellationToken ct = default)
    {
        // Checked before building the body, because every field is read from input.
        ArgumentNullException.ThrowIfNull(input);
        // start is null only when both PlanCode and Cycle are null, and then the key is omitted.
        // If either is set, the nested object is sent with mode fixed to "Trial", and its null
        // member is dropped as well.
        return StepAsync("signup/workspace", new
        {
            transaction,
            business_name = input.BusinessName,
            trade_name = input.TradeName,
            constitution = input.Constitution,
            gstin = input.Gstin,
            pan = input.Pan,
            business_email = input.BusinessEmail,
            business_phone = input.BusinessPhone,
            address_line1 = input.AddressLine1,
            address_line2 = input.AddressLine2,
            city_id = input.CityId,
            state_id = input.StateId,
            pin_code = input.PinCode,
            workspace_name = input.WorkspaceName,
            slug = input.Slug,
            size = input.Size,
            referral_code = input.ReferralCode,
            start = input.PlanCode is null && input.Cycle is null
                ? null
                : new { plan_code = input.PlanCode, cycle = input.Cycle, mode = "Trial" },
        }, ct);
    }

    /// <summary>Reads the signup state of the transaction, e.g. after a disconnect.</summary>
    public Task<AlnotraNativeStep> SignUpStatusAsync(string transaction, CancellationToken ct = default) =>
        StepAsync("signup/status", new { transaction }, ct);

    /// <summary>
    /// Reads the signup lookups for the product. <c>stateId</c> filters the cities.
    /// </summary>
    public async Task<AlnotraNativeSignUpLookups> SignUpLookupsAsync(string productCode, short? stateId = null, CancellationToken ct = default)
    {
        // client_id and product_code are escaped because they are free text. state_id is a short
        // and is appended only when given. For example, 27 adds "&state_id=27".
        var url = $"{Authority}native/v1/signup/lookups?client_id={Uri.EscapeDataString(_options.ClientId)}&product_code={Uri.EscapeDataString(productCode)}";
        if (stateId is { } state) url += $"&state_id={state}";
        using var response = await _http.GetAsync(new Uri(url), ct).ConfigureAwait(false);
        if (!response.IsSuccessStatusCode) throw await ProblemAsync(response, ct).ConfigureAwait(false);
        // A JSON null body becomes invalid_response instead of a null result.
        return await response.Content.ReadFromJsonAsync<AlnotraNativeSignUpLookups>(Json, ct).ConfigureAwait(false)
            ?? throw new AlnotraSignInException("invalid_response", "Alnotra sent an empty answer.");
    }

    /// <summary>
    /// Reads an invitation before sign-in. Challenges go through
    /// <see cref="StartInvitationAsync"/>.
    /// </summary>
    public async Task<AlnotraNativeInvitation> ViewInvitationAsync(string token, CancellationToken ct = default)
    {
        // This uses a direct POST because the answer is an AlnotraNativeInvitation, not a step.
        using var response = await _http.PostAsync(new Uri(Authority + "native/v1/invitations/view"), JsonContent.Create(new { client_id = _options.ClientId, token }, options: Json), ct).ConfigureAwait(false);
        if (!response.IsSuccessStatusCode) throw await ProblemAsync(response, ct).ConfigureAwait(false);
        return await response.Content.ReadFromJsonAsync<AlnotraNativeInvitation>(Json, ct).ConfigureAwait(false)
            ?? throw new AlnotraSignInException("invalid_response", "Alnotra sent an empty answer.");
    }

    /// <summary>Starts an invitation challenge.</summary>
    public Task<AlnotraNativeStep> StartInvitationAsync(string deviceId, string token, string? channel = null, string? deviceName = null, CancellationToken ct = default) =>
        StepAsync("invitations/start", new { client_id = _options.ClientId, device_id = deviceId, device_name = deviceName, token, channel }, ct);

    /// <summary>Verifies the invitee's code.</summary>
    public Task<AlnotraNativeStep> VerifyInvitationAsync(string transaction, string token, string code, CancellationToken ct = default) =>
        StepAsync("invitations/verify", new { transaction, token, code }, ct);

    /// <summary>
    /// Accepts the invitation with the invitee's access token (token in the body).
    /// </summary>
    public async Task<AlnotraAcceptedInvitation> AcceptInvitationAsync(string accessToken, string token, CancellationToken ct = default) =>
        await BearerAsync<AlnotraAcceptedInvitation>(HttpMethod.Post, "invitations/accept", accessToken, new { token }, ct).ConfigureAwait(false);

    /// <summary>Reads the signed-in account. Needs a valid access token.</summary>
    public Task<AlnotraNativeMe> MeAsync(string accessToken, CancellationToken ct = default) =>
        BearerAsync<AlnotraNativeMe>(HttpMethod.Get, "me", accessToken, null, ct);

    /// <summary>Lists the account's active sessions.</summary>
    public Task<IReadOnlyList<AlnotraNativeSession>> SessionsAsync(string accessToken, CancellationToken ct = default) =>
        BearerAsync<IReadOnlyList<AlnotraNativeSession>>(HttpMethod.Get, "me/sessions", accessToken, null, ct);

    /// <summary>Ends one of the account's own sessions.</summary>
    public Task EndSessionAsync(string accessToken, Guid sessionId, CancellationToken ct = default) =>
        BearerAsync<JsonElement>(HttpMethod.Post, $"me/sessions/{sessionId:D}/end", accessToken, new { }, ct);

    /// <summary>Ends every session except the current one.</summary>
    public Task EndOtherSessionsAsync(string accessToken, CancellationToken ct = default) =>
        BearerAsync<JsonElement>(HttpMethod.Post, "me/sessions/others/end", accessToken, new { }, ct);

    /// <summary>Lists the account's trusted devices.</summary>
    public Task<IReadOnlyList<AlnotraNativeTrustedDevice>> TrustedDevicesAsync(string accessToken, CancellationToken ct = default) =>
        BearerAsync<IReadOnlyList<AlnotraNativeTrustedDevice>>(HttpMethod.Get, "me/trusted-devices", accessToken, null, ct);

    /// <summary>Forgets one trusted device or, with <c>null</c>, every one.</summary>
    public Task ForgetTrustedDeviceAsync(string accessToken, Guid? deviceId = null, CancellationToken ct = default) =>
        BearerAsync<JsonElement>(HttpMethod.Delete, deviceId is null ? "me/trusted-devices" : $"me/trusted-devices/{deviceId:D}", accessToken, null, ct);

    /// <summary>Changes the password of the signed-in account.</summary>
    public Task<AlnotraNativeStep> ChangeMyPasswordAsync(string accessToken, string currentPassword, string newPassword, string confirm, CancellationToken ct = default) =>
        BearerAsync<AlnotraNativeStep>(HttpMethod.Post, "me/password", accessToken, new { current_password = currentPassword, new_password = newPassword, confirm }, ct);

    /// <summary>Regenerates recovery codes; an empty list if none came back.</summary>
    public async Task<IReadOnlyList<string>> NewRecoveryCodesAsync(string accessToken, string authenticatorCode, CancellationToken ct = default) =>
        (await BearerAsync<AlnotraNativeStep>(HttpMethod.Post, "me/mfa/recovery-codes", accessToken, new { code = authenticatorCode }, ct).ConfigureAwait(false)).RecoveryCodes
        ?? Array.Empty<string>();

    /// <summary>Starts authenticator enrollment.</summary>
    public Task<AlnotraNativeStep> StartAuthenticatorAsync(string accessToken, CancellationToken ct = default) =>
        BearerAsync<AlnotraNativeStep>(HttpMethod.Post, "me/mfa/authenticator/start", accessToken, new { }, ct);

    /// <summary>Confirms the pending authenticator app.</summary>
    public Task<AlnotraNativeStep> ConfirmAuthenticatorAsync(string accessToken, string code, CancellationToken ct = default) =>
        BearerAsync<AlnotraNativeStep>(HttpMethod.Post, "me/mfa/authenticator/confirm", accessToken, new { code }, ct);

    /// <summary>Removes the authenticator app with a current code.</summary>
    public Task<AlnotraNativeStep> RemoveAuthenticatorAsync(string accessToken, string code, CancellationToken ct = default) =>
        BearerAsync<AlnotraNativeStep>(HttpMethod.Post, "me/mfa/authenticator/remove", accessToken, new { code }, ct);

    /// <summary>
    /// Redeems a login ticket through the native grant (form-encoded).
    /// A rejected ticket is an <see cref="AlnotraSignInException"/> whose
    /// <see cref="AlnotraSignInException.Error"/> defaults to <c>invalid_grant</c>.
    /// </summary>
    public async Task<AlnotraTokens> RedeemTicketAsync(string ticket, CancellationToken ct = default)
    {
        // A blank ticket throws before any request is made.
        ArgumentException.ThrowIfNullOrWhiteSpace(ticket);
        using var content = new FormUrlEncodedContent(new Dictionary<string, string>
        {
            ["grant_type"] = NativeGrantType,
            ["client_id"] = _options.ClientId,
            ["ticket"] = ticket,
            ["scope"] = _options.Scope,
        });
        // The token grant lives at connect/token, outside the native/v1 prefix. It takes a
        // form-encoded body, not JSON.
        return await TokenAsync(_http, new Uri(Authority + "connect/token"), content, _time, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Posts a token form and reads the tokens it gives, for the ticket grant here and the
    /// refresh grant of <see cref="AlnotraAuthClient"/>. A refusal is an
    /// <see cref="AlnotraSignInException"/> whose error defaults to <c>invalid_grant</c>.
    /// </summary>
    internal static async Task<AlnotraTokens> TokenAsync(HttpClient http, Uri endpoint, HttpContent content, TimeProvider time, CancellationToken ct)
    {
        using var response = await http.PostAsync(endpoint, content, ct).ConfigureAwait(false);
        if (!response.IsSuccessStatusCode)
        {
            var status = (int)response.StatusCode;
            // The token endpoint's error body has no retry_after or errors, so it is read as
            // TokenError. It defaults to "invalid_grant" instead of ProblemAsync's
            // "invalid_request".
            if (status is >= 400 and < 500)
            {
                TokenError? problem = null;
                // A malformed JSON body is ignored so the status still maps to a sign-in error.
                try { problem = await response.Content.ReadFromJsonAsync<TokenError>(Json, ct).ConfigureAwait(false); }
                catch (JsonException) { }
                throw new AlnotraSignInException(problem?.Error ?? "invalid_grant", problem?.ErrorDescription);
            }
            throw new HttpRequestException($"Alnotra sign-in answered {status}.", null, response.StatusCode);
        }

        // A JSON null body deserializes to null and is reported as invalid_response.
        var body = await response.Content.ReadFromJsonAsync<TokenResponse>(Json, ct).ConfigureAwait(false)
            ?? throw new AlnotraSignInException("invalid_response", "Alnotra sent no tokens.");
        // The record declares AccessToken non-nullable, but deserialization does not enforce it. A
        // missing or blank token is rejected here.
        if (string.IsNullOrWhiteSpace(body.AccessToken))
        {
            throw new AlnotraSignInException("invalid_response", "Alnotra sent no access token.");
        }
        // A missing, zero or negative expires_in falls back to 3600 seconds. With the clock at
        // 10:00:00 UTC, expires_in 900 gives 10:15:00, and a missing value gives 11:00:00. The
        // injected clock lets tests pin this.
        var expires = time.GetUtcNow().UtcDateTime.AddSeconds(body.ExpiresIn is > 0 ? body.ExpiresIn.Value : 3600);
        return new AlnotraTokens(body.AccessToken, body.RefreshToken, body.IdToken, expires, body.Scope);
    }

    /// <summary>
    /// Best-effort logout for the signed-in account. The answer's status is ignored.
    /// </summary>
    public async Task SignOutAsync(string? accessToken, CancellationToken ct = default)
    {
        // Status and body of the answer are never inspected. Network failures and cancellation
        // from SendAsync still propagate.
        using var request = new HttpRequestMessage(HttpMethod.Post, new Uri(Authority + "native/v1/signout"))
        {
            Content = JsonContent.Create(new { client_id = _options.ClientId }, options: Json),
        };
        // Without a token the request carries only the client id and no Authorization header.
        if (!string.IsNullOrWhiteSpace(accessToken))
        {
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
        }
        using var response = await _http.SendAsync(request, ct).ConfigureAwait(false);
    }

    private async Task<T?> BearerAsync<T>(HttpMethod method, string path, string accessToken, object? body, CancellationToken ct)
    {
        // A blank token throws before any request is made.
        ArgumentException.ThrowIfNullOrWhiteSpace(accessToken);
        using var request = new HttpRequestMessage(method, new Uri(Authority + "native/v1/" + path));
        if (body is not null)
        {
            // body is typed object here, so the runtime type is passed and the anonymous type's
            // members are written. An empty new { } sends "{}". A null body, used for GET and
            // DELETE, sends no content.
            request.Content = JsonContent.Create(body, body.GetType(), options: Json);
        }
        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
        using var response = await _http.SendAsync(request, ct).ConfigureAwait(false);
        if (!response.IsSuccessStatusCode)
        {
            throw await ProblemAsync(response, ct).ConfigureAwait(false);
        }
        return await response.Content.ReadFromJsonAsync<T>(Json, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// TBody stays generic so JsonContent.Create serializes the anonymous type by its static type.
    /// Every answer must be an AlnotraNativeStep, and a JSON null answer is an error.
    /// </summary>
    private async Task<AlnotraNativeStep> StepAsync<TBody>(string path, TBody body, CancellationToken ct)
    {
        using var response = await _http.PostAsync(new Uri(Authority + "native/v1/" + path),
            JsonContent.Create(body, options: Json), ct).ConfigureAwait(false);
        if (!response.IsSuccessStatusCode)
        {
            throw await ProblemAsync(response, ct).ConfigureAwait(false);
        }
        // A JSON null answer is reported as invalid_response.
        return await response.Content.ReadFromJsonAsync<AlnotraNativeStep>(Json, ct).ConfigureAwait(false)
            ?? throw new AlnotraSignInException("invalid_response", "Alnotra sent an empty answer.");
    }

    /// <summary>
    /// This returns the exception instead of throwing it, so each caller writes "throw await" and
    /// the throw stays in the public method. Only 4xx answers become AlnotraSignInException. Every
    /// other non-success status becomes HttpRequestException carrying that status.
    /// </summary>
    private static async Task<Exception> ProblemAsync(HttpResponseMessage response, CancellationToken ct)
    {
        var status = (int)response.StatusCode;
        if (status is >= 400 and < 500)
        {
            NativeErrorBody? problem = null;
            try { problem = await response.Content.ReadFromJsonAsync<NativeErrorBody>(Json, ct).ConfigureAwait(false); }
            catch (JsonException) { }
            // A malformed JSON error body, or one without error, still yields an exception with
            // error "invalid_request". retry_after and the per-field errors are passed through
            // only when the body supplied them.
            return new AlnotraSignInException(problem?.Error ?? "invalid_request", problem?.ErrorDescription)
            {
                RetryAfterSeconds = problem?.RetryAfter,
                Errors = problem?.Errors,
            };
        }
        return new HttpRequestException($"Alnotra sign-in answered {status}.", null, response.StatusCode);
    }

    /// <summary>
    /// The explicit names match what the snake_case policy would give. Attributes take precedence,
    /// so these wire names stay fixed even if the policy changes.
    /// </summary>
    private sealed record TokenResponse(
        [property: JsonPropertyName("access_token")] string AccessToken,
        [property: JsonPropertyName("refresh_token")] string? RefreshToken,
        [property: JsonPropertyName("id_token")] string? IdToken,
        [property: JsonPropertyName("expires_in")] int? ExpiresIn,
        [property: JsonPropertyName("scope")] string? Scope);

    private sealed record TokenError(
        [property: JsonPropertyName("error")] string Error,
        [property: JsonPropertyName("error_description")] string? ErrorDescription);

    /// <summary>
    /// Errors defaults to null, so bodies without the key still bind.
    /// </summary>
    private sealed record NativeErrorBody(
        [property: JsonPropertyName("error")] string Error,
        [property: JsonPropertyName("error_description")] string? ErrorDescription,
        [property: JsonPropertyName("retry_after")] int? RetryAfter,
        [property: JsonPropertyName("errors")] Dictionary<string, string>? Errors = null);
}
