using System.Net.Http.Json;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace Alnotra.Core.Auth.Client;

/// <summary>
/// Token client for Alnotra sign-in: renews a sign-in through the refresh-token grant at
/// <c>connect/token</c>.
/// </summary>
/// <remarks>
/// The credential steps and the ticket redemption live in <see cref="AlnotraNativeSignInClient"/>;
/// the token answer is read the same way for both.
/// </remarks>
public sealed class AlnotraAuthClient
{
    /// <summary>Grant type of the renewal.</summary>
    public const string RefreshGrantType = "refresh_token";

    private readonly HttpClient _http;
    private readonly AlnotraAuthClientOptions _options;
    private readonly TimeProvider _time;

    /// <summary>Creates the token client.</summary>
    /// <param name="http">HTTP client used for the requests.</param>
    /// <param name="options">Authority and OAuth client settings.</param>
    /// <param name="time">
    /// Clock for the token expiry. Defaults to <see cref="TimeProvider.System"/>.
    /// </param>
    public AlnotraAuthClient(HttpClient http, AlnotraAuthClientOptions options, TimeProvider? time = null)
    {
        ArgumentNullException.ThrowIfNull(http);
        ArgumentNullException.ThrowIfNull(options);
        // ClientId goes into the token form, so a blank value is rejected here instead of on the
        // first renewal.
        if (string.IsNullOrWhiteSpace(options.ClientId))
        {
            throw new ArgumentException("ClientId is required.", nameof(options));
        }
        _http = http;
        _options = options;
        _time = time ?? TimeProvider.System;
    }

    /// <summary>
    /// Appends a missing trailing slash, so connect/token joins as a segment of the authority.
    /// </summary>
    private string Authority => _options.Authority.EndsWith('/') ? _options.Authority : _options.Authority + "/";

    /// <summary>
    /// Spends a refresh token for new tokens (form-encoded). A refused refresh token is an
    /// <see cref="AlnotraSignInException"/> whose <see cref="AlnotraSignInException.Error"/>
    /// defaults to <c>invalid_grant</c>, so <see cref="AlnotraSignInException.MustSignInAgain"/>
    /// holds.
    /// </summary>
    public async Task<AlnotraTokens> RefreshAsync(string refreshToken, CancellationToken ct = default)
    {
        // A blank refresh token throws before any request is made.
        ArgumentException.ThrowIfNullOrWhiteSpace(refreshToken);
        using var content = new FormUrlEncodedContent(new Dictionary<string, string>
        {
            ["grant_type"] = RefreshGrantType,
            ["client_id"] = _options.ClientId,
            ["refresh_token"] = refreshToken,
        });
        var tokens = await AlnotraNativeSignInClient.TokenAsync(_http, new Uri(Authority + "connect/token"), content, _time, ct).ConfigureAwait(false);
        // An answer without a new refresh token leaves the one just spent in use.
        return tokens.RefreshToken is null ? tokens with { RefreshToken = refreshToken } : tokens;
    }
}

public sealed record AlnotraPendingSignIn(
    string State,
    string Nonce,
    string CodeVerifier,
    string RedirectUri,
    Uri AuthorizeUrl,
    DateTime CreatedAtUtc);

public sealed record AlnotraTokens(
    string AccessToken,
    string? RefreshToken,
    string? IdToken,
    DateTime ExpiresAtUtc,
    string Scope)
{
    /// <summary>
    /// True when expiry is at or before now plus margin, e.g. expiry 10:05, margin 5 minutes, now
    /// 10:00 gives true.
    /// </summary>
    public bool ExpiresWithin(TimeSpan margin, DateTime? utcNow = null) =>
        ExpiresAtUtc <= (utcNow ?? DateTime.UtcNow) + margin;

    /// <summary>
    /// The access token is decoded again on every read of this property.
    /// </summary>
    public AlnotraTokenClaims Claims => AlnotraTokenClaims.Read(AccessToken);
}

public sealed partial record AlnotraTokenClaims(
    Guid? UserId,
    Guid? TenantId,
    string? Product,
    string? Name,
    string? Phone,
    string? Email,
    string? UserType,
    string? Role,
    Guid? AssistSessionId,
    string? AssistMode,
    DateTime? ExpiresAtUtc,
    string? AssistScope = null,
    IReadOnlyList<string>? AssistPermissions = null)
{
    /// <summary>
    /// Matching ignores case; a missing user_type makes both IsStaff and IsCustomer false.
    /// </summary>
    public bool IsStaff => string.Equals(UserType, "AlnotraStaff", StringComparison.OrdinalIgnoreCase);
    public bool IsCustomer => string.Equals(UserType, "Customer", StringComparison.OrdinalIgnoreCase);

    public static AlnotraTokenClaims Read(string? jwt)
    {
        // Returned for blank input, a token without exactly three segments, or an undecodable
        // payload.
        var empty = new AlnotraTokenClaims(null, null, null, null, null, null, null, null, null, null, null);
        if (string.IsNullOrWhiteSpace(jwt))
        {
            return empty;
        }

        var parts = jwt.Split('.');
        if (parts.Length != 3)
        {
            return empty;
        }

        try
        {
            using var payload = JsonDocument.Parse(Base64Url.Decode(parts[1]));
            var root = payload.RootElement;
            // A missing or non-integer exp leaves ExpiresAtUtc null.
            DateTime? expires = root.TryGetProperty("exp", out var exp) && exp.ValueKind == JsonValueKind.Number && exp.TryGetInt64(out var seconds)
                ? DateTimeOffset.FromUnixTimeSeconds(seconds).UtcDateTime
                : null;
            // A space-separated claim; missing or blank gives an empty list, never null.
            var permissionsText = StringClaim(root, "assist_permissions");
            return new AlnotraTokenClaims(
                UserId: GuidClaim(root, "sub"),
                TenantId: GuidClaim(root, "tenant_id"),
                Product: StringClaim(root, "product"),
                Name: StringClaim(root, "name"),
                Phone: StringClaim(root, "phone_number"),
                Email: StringClaim(root, "email"),
                UserType: StringClaim(root, "user_type"),
                Role: StringClaim(root, "role"),
                AssistSessionId: GuidClaim(root, "assist_session"),
                AssistMode: StringClaim(root, "assist_mode"),
                ExpiresAtUtc: expires,
                AssistScope: StringClaim(root, "assist_scope"),
                AssistPermissions: string.IsNullOrWhiteSpace(permissionsText)
                    ? Array.Empty<string>()
                    : permissionsText.Split([' '], StringSplitOptions.RemoveEmptyEntries));
        }
        catch (Exception ex) when (ex is JsonException or FormatException)
        {
            return empty;
        }
    }

    private static string? StringClaim(JsonElement root, string name)
    {
        // Takes a string value, or the first element of a non-empty array; any other kind gives
        // null.
        if (root.TryGetProperty(name, out var value) && value.ValueKind == JsonValueKind.String)
        {
            return value.GetString();
        }

        return root.TryGetProperty(name, out var many) && many.ValueKind == JsonValueKind.Array && many.GetArrayLength() > 0
            ? many[0].GetString()
            : null;
    }

    /// <summary>
    /// Values that are absent or do not parse as a GUID give null.
    /// </summary>
    private static Guid? GuidClaim(JsonElement root, string name) =>
        Guid.TryParse(StringClaim(root, name), out var value) ? value : null;
}

public sealed class AlnotraSignInException : Exception
{
    public string Error { get; } = "sign_in_failed";
    public string? Description { get; }
    /// <summary>
    /// Only these three codes require a fresh sign-in.
    /// </summary>
    public bool MustSignInAgain =>
        Error is "invalid_grant" or "login_required" or "access_denied";

    /// <summary>Seconds to wait before retrying, when given.</summary>
    public int? RetryAfterSeconds { get; init; }

    /// <summary>
    /// Error messages keyed by field name, when given.
    /// </summary>
    public IReadOnlyDictionary<string, string>? Errors { get; init; }

    public AlnotraSignInException(string error, string? description)
        : base(string.IsNullOrWhiteSpace(description) ? error : $"{error}: {description}")
    {
        Error = error;
        Description = description;
    }

    public AlnotraSignInException() : this("sign_in_failed", (string?)null) { }
    /// <summary>
    /// The text becomes Description and Error stays "sign_in_failed", so Message reads
    /// "sign_in_failed: text".
    /// </summary>
    public AlnotraSignInException(string message) : this("sign_in_failed", message) { }
    /// <summary>
    /// Message is kept unchanged and Description stays null.
    /// </summary>
    public AlnotraSignInException(string message, Exception inner) : base(message, inner) { Error = "sign_in_failed"; }
}
