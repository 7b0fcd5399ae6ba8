// A stand-in for the Alnotra server, for development only; not the product.
using System.Buffers.Text;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace Alnotra.Stubs.AlnotraServer;

/// <summary>
/// Tickets, sessions and tokens: a finished sign-in leaves a one-use ticket, the app trades it at
/// connect/token for an access token (a JWT signed with a key made at start-up) and a refresh
/// token, and the gateway reads the access token back. Signing out ends the session, and with it
/// both tokens.
/// </summary>
public sealed class Tokens(Registry registry, Seed seed)
{
    public const string NativeGrant = "urn:alnotra:grant-type:native";
    /// <summary>The product the partner app signs in to, as the token names it.</summary>
    public const string Product = "partner";

    readonly byte[] key = RandomNumberGenerator.GetBytes(32);
    readonly Dictionary<string, Ticket> tickets = [];
    readonly Dictionary<Guid, Session> sessions = [];

    public string Issuer { get; set; } = "https://localhost:7102/";

    /// <summary>A one-use ticket for a finished sign-in, good for two minutes.</summary>
    public string IssueTicket(Account account, Guid tenantId, string clientId, string deviceId, string? deviceName, bool persistent)
    {
        var ticket = Random(32);
        tickets[ticket] = new Ticket(account.Id, tenantId, clientId, deviceId, deviceName, persistent, DateTime.UtcNow.AddMinutes(2));
        return ticket;
    }

    /// <summary>connect/token: the native grant and the refresh grant, form-encoded.</summary>
    public IResult Grant(Func<string, string?> field)
    {
        string? Field(string name) => field(name) is { } v && !string.IsNullOrWhiteSpace(v) ? v : null;
        var clientId = Field("client_id");
        if (clientId is null || !seed.Clients.Contains(clientId))
            return Refuse("unauthorized_client", $"The client '{clientId}' is not registered here.");

        switch (Field("grant_type"))
        {
            case NativeGrant:
            {
                var code = Field("ticket");
                if (code is null || !tickets.Remove(code, out var ticket) || ticket.ExpiresUtc < DateTime.UtcNow)
                    return Refuse("invalid_grant", "The sign-in ticket has expired or was used already. Sign in again.");
                if (ticket.ClientId != clientId)
                    return Refuse("invalid_grant", "The ticket was issued to another app.");
                var scope = Field("scope") ?? "openid profile";
                var session = new Session
                {
                    Id = Guid.NewGuid(),
                    AccountId = ticket.AccountId,
                    TenantId = ticket.TenantId,
                    ClientId = clientId,
                    DeviceId = ticket.DeviceId,
                    DeviceName = ticket.DeviceName,
                    Scope = scope,
                    // A refresh token only for a sign-in meant to last that asked for offline use.
                    RefreshToken = ticket.Persistent && scope.Split(' ').Contains("offline_access") ? Random(48) : null,
                };
                sessions[session.Id] = session;
                return Issue(session);
            }
            case "refresh_token":
            {
                var refresh = Field("refresh_token");
                var session = refresh is null ? null : sessions.Values.FirstOrDefault(s => s.RefreshToken == refresh && !s.Ended);
                if (session is null || session.ClientId != clientId)
                    return Refuse("invalid_grant", "Your sign-in has ended.");
                if (registry.Membership(session.AccountId, session.TenantId) is not { Active: true })
                {
                    session.Ended = true;
                    return Refuse("invalid_grant", "You no longer work in this business.");
                }
                // Each refresh token is spent once; the answer carries the next.
                session.RefreshToken = Random(48);
                return Issue(session);
            }
            default:
                return Refuse("unsupported_grant_type", "Only the native grant and refresh tokens are served here.");
        }
    }

    /// <summary>Ends the session the token belongs to, if it is one of ours.</summary>
    public void SignOut(string? authorization)
    {
        if (Payload(authorization) is { } payload
            && payload.TryGetProperty("sid", out var sid) && Guid.TryParse(sid.GetString(), out var id)
            && sessions.TryGetValue(id, out var session))
            session.Ended = true;
    }

    /// <summary>
    /// Who an Authorization header speaks for, or why it does not: (caller, null) or (null,
    /// reason code).
    /// </summary>
    public (Caller? Caller, string? Refusal) Read(string? authorization)
    {
        if (string.IsNullOrWhiteSpace(authorization) || !authorization.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
            return (null, "auth.missing");
        var payload = Payload(authorization);
        if (payload is not { } claims) return (null, "auth.invalid");
        if (!claims.TryGetProperty("exp", out var exp) || DateTimeOffset.FromUnixTimeSeconds(exp.GetInt64()) <= DateTimeOffset.UtcNow)
            return (null, "auth.expired");
        if (!Guid.TryParse(claims.GetProperty("sid").GetString(), out var sid)
            || !sessions.TryGetValue(sid, out var session) || session.Ended)
            return (null, "auth.ended");
        var account = registry.Get(session.AccountId);
        var tenant = registry.Tenant(session.TenantId);
        var membership = registry.Membership(session.AccountId, session.TenantId);
        if (account is null || tenant is null || membership is not { Active: true })
            return (null, "auth.ended");
        return (new Caller(account, tenant, membership, session), null);
    }

    IResult Issue(Session session)
    {
        var account = registry.Get(session.AccountId)!;
        var membership = registry.Membership(session.AccountId, session.TenantId);
        var now = DateTimeOffset.UtcNow;
        var lifetime = TimeSpan.FromMinutes(seed.AccessTokenMinutes);
        var claims = new Dictionary<string, object?>
        {
            ["iss"] = Issuer,
            ["sub"] = account.Id.ToString(),
            ["sid"] = session.Id.ToString(),
            ["jti"] = Guid.NewGuid().ToString("N"),
            ["client_id"] = session.ClientId,
            ["tenant_id"] = session.TenantId.ToString(),
            ["product"] = Product,
            ["name"] = account.Name,
            ["phone_number"] = account.Phone,
            ["email"] = account.Email,
            ["role"] = membership?.Role,
            ["user_type"] = account.UserType,
            ["scope"] = session.Scope,
            ["iat"] = now.ToUnixTimeSeconds(),
            ["exp"] = (now + lifetime).ToUnixTimeSeconds(),
        };
        var body = new Dictionary<string, object?>
        {
            ["access_token"] = Jwt(claims.Where(c => c.Value is not null).ToDictionary()),
            ["token_type"] = "Bearer",
            ["expires_in"] = (int)lifetime.TotalSeconds,
            ["scope"] = session.Scope,
        };
        if (session.RefreshToken is not null) body["refresh_token"] = session.RefreshToken;
        return Results.Json(body);
    }

    string Jwt(Dictionary<string, object?> claims)
    {
        var header = Base64Url.EncodeToString("""{"alg":"HS256","typ":"JWT"}"""u8);
        var payload = Base64Url.EncodeToString(JsonSerializer.SerializeToUtf8Bytes(claims));
        var signature = Base64Url.EncodeToString(HMACSHA256.HashData(key, Encoding.ASCII.GetBytes(header + "." + payload)));
        return header + "." + payload + "." + signature;
    }

    /// <summary>The payload of a token this stand-in signed, or null.</summary>
    JsonElement? Payload(string? authorization)
    {
        var token = authorization is not null && authorization.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase)
            ? authorization["Bearer ".Length..].Trim() : "";
        var parts = token.Split('.');
        if (parts.Length != 3) return null;
        try
        {
            var expected = HMACSHA256.HashData(key, Encoding.ASCII.GetBytes(parts[0] + "." + parts[1]));
            if (!CryptographicOperations.FixedTimeEquals(expected, Base64Url.DecodeFromChars(parts[2]))) return null;
            return JsonDocument.Parse(Base64Url.DecodeFromChars(parts[1])).RootElement.Clone();
        }
        catch (Exception e) when (e is FormatException or JsonException)
        {
            return null;
        }
    }

    static IResult Refuse(string error, string description) =>
        Results.Json(new { error, error_description = description }, statusCode: 400);

    static string Random(int bytes) => Base64Url.EncodeToString(RandomNumberGenerator.GetBytes(bytes));

    sealed record Ticket(Guid AccountId, Guid TenantId, string ClientId, string DeviceId, string? DeviceName, bool Persistent, DateTime ExpiresUtc);
}

/// <summary>One signed-in app on one device, in one business.</summary>
public sealed class Session
{
    public Guid Id { get; init; }
    public Guid AccountId { get; init; }
    public Guid TenantId { get; init; }
    public string ClientId { get; init; } = "";
    public string DeviceId { get; init; } = "";
    public string? DeviceName { get; init; }
    public string Scope { get; init; } = "";
    public string? RefreshToken { get; set; }
    public bool Ended { get; set; }
}

/// <summary>Who a gateway call comes from.</summary>
public sealed record Caller(Account Account, Tenant Tenant, Membership Membership, Session Session);
