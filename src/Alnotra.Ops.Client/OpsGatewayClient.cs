using System.Diagnostics;
using System.Net;
using System.Net.Http.Headers;
using System.Text.Json;
using Alnotra.Ops.Contracts;
using Alnotra.Shared.AppGateway;

namespace Alnotra.Ops.Client;

/// <summary>
/// The app gateway, from the app: a JSON body, a bearer token, and
/// problem+json back on failure.
/// </summary>
public sealed class OpsGatewayClient : IOpsGateway
{
    /// <summary>Whether the gateway answered the last call that reached the wire.</summary>
    public bool IsReachable { get; private set; } = true;

    public OpsGatewayClient(HttpClient http, OpsServer server, OpsAuth auth, OpsSession session)
    {
        _http = http;
        _server = server;
        _auth = auth;
        _session = session;
    }

    /// <summary>True while any call is in flight, for the busy glint. Reference-counted, so concurrent screens nest.</summary>
    public bool IsBusy => Volatile.Read(ref _inFlight) > 0;
    /// <summary>
    /// Changed only through Interlocked and read through Volatile, so calls on different threads
    /// agree on the count.
    /// </summary>
    private int _inFlight;

    /// <summary>Fires when the busy state changes, so the layout can repaint its glint.</summary>
    public event Action? BusyChanged;

    /// <summary>Fires when reachability changes, not every call, so the banner repaints only on transition.</summary>
    public event Action? ReachabilityChanged;

    private readonly HttpClient _http;
    private readonly OpsServer _server;
    private readonly OpsAuth _auth;
    private readonly OpsSession _session;

    /// <summary>When set, receives one line per gateway call.</summary>
    public static Action<string>? Trace { get; set; }

    public async Task<T?> CallAsync<T>(string name, bool command, object?[]? args, CancellationToken ct = default)
    {
        var sw = Stopwatch.StartNew();
        // body stays null until a reply is read. The finally block checks this, so a failed send
        // is traced once as FAIL and not again.
        string? body = null;
        var status = 0;
        try
        {
            using var response = await SendAsync(name, command, args, ct);
            status = (int)response.StatusCode;
            // A 204 or a declared empty body returns default(T) without reading. body is set to ""
            // so the trace line is still written.
            if (response.StatusCode == HttpStatusCode.NoContent || response.Content.Headers.ContentLength == 0)
            {
                body = "";
                return default;
            }

            // Read as a string first, so the trace can show the body.
            body = await response.Content.ReadAsStringAsync(ct);
            // The length was not declared, but the body turned out empty.
            if (body.Length == 0)
                return default;
            try
            {
                // A reply that does not decode becomes "app.fault", keeping the reply's status.
                return JsonSerializer.Deserialize<T>(body, AppJson.Options);
            }
            catch (JsonException undecodable)
            {
                throw new OpsApiException(
                    "The server's answer could not be read. The app may need updating.",
                    "app.fault", status, undecodable);
            }
        }
        catch (Exception ex) when (Trace is not null)
        {
            // The status and any inner exception go into the trace line.
            var inner = ex.InnerException;
            // The catch filter only matches when a trace is attached, so without one exceptions
            // pass untouched. throw; keeps the original stack.
            Trace($"{name} {(command ? "c" : "q")} FAIL {status} {sw.ElapsedMilliseconds}ms {ex.GetType().Name}: {ex.Message}"
                + (inner is not null ? $" <- {inner.GetType().Name}: {inner.Message}" : "")
                + (ct.IsCancellationRequested ? " [screen's token cancelled]" : ""));
            throw;
        }
        finally
        {
            if (Trace is not null && body is not null)
            {
                // Example: a 1,000-character body is traced as "1000b" followed by its first 240
                // characters and "…".
                const int show = 240;
                Trace($"{name} {(command ? "c" : "q")} {status} {sw.ElapsedMilliseconds}ms {body.Length}b {(body.Length > show ? body[..show] + "…" : body)}");
            }
        }
    }

    public async Task RunAsync(string name, bool command, object?[]? args, CancellationToken ct = default)
    {
        // The reply is disposed unread. Only the errors SendAsync throws reach the caller.
        using var _ = await SendAsync(name, command, args, ct);
    }

    /// <summary>
    /// Send one call, renewing the sign-in once if Alnotra refuses it. Offline
    /// and server failures are told apart from a refusal of the request.
    /// </summary>
    private async Task<HttpResponseMessage> SendAsync(string name, bool command, object?[]? args, CancellationToken ct)
    {
        // Only the 0→1 and 1→0 transitions raise BusyChanged, so overlapping calls from several
        // screens give one event each way.
        if (Interlocked.Increment(ref _inFlight) == 1)
            BusyChanged?.Invoke();

        try
        {
            // The arguments are serialised once, so the retry sends the identical body.
            var json = JsonSerializer.Serialize(args, AppJson.Options);
            var token = await _auth.AccessTokenAsync(ct)
                ?? throw new OpsApiException(
                    "You are signed out. Sign in again to carry on.",
                    "app.signed_out", 401);

            var response = await RawAsync(name, command, json, token, ct);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                // The refused reply is disposed before the retry so its connection is released.
                response.Dispose();

                // One retry on a renewed token.
                if (!await _auth.RefreshAsync(token, ct) || await _auth.AccessTokenAsync(ct) is not { } fresh)
                    throw new OpsApiException(
                        "Your sign-in has ended. Sign in again to carry on.",
                        "app.signed_out", 401);

                // A second 401 means even the renewed token is refused. The sign-in is forgotten
                // with the server's reason, and that problem is thrown.
                response = await RawAsync(name, command, json, fresh, ct);
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    var problem = await ReadProblemAsync(response, ct);
                    response.Dispose();
                    await _auth.ForgetAsync(problem.Message);
                    throw problem;
                }
            }

            // Failed replies are read into a problem and disposed. A successful reply is returned
            // open, and the caller owns and disposes it.
            if (!response.IsSuccessStatusCode)
            {
                var problem = await ReadProblemAsync(response, ct);
                response.Dispose();
                throw problem;
            }

            return response;
        }
        finally
        {
            if (Interlocked.Decrement(ref _inFlight) == 0)
                BusyChanged?.Invoke();
        }
    }

    private async Task<HttpResponseMessage> RawAsync(string name, bool command, string json, string token, CancellationToken ct)
    {
        // Example: a query named "a b" on the current side's base posts to …/app/v1/q/a%20b.
        // Commands use c/ instead.
        var path = _server.Current.BaseFor(_session.Side) + "/app/v1/" + (command ? "c/" : "q/") + Uri.EscapeDataString(name);
        using var request = new HttpRequestMessage(HttpMethod.Post, path)
        {
            Content = new StringContent(json, System.Text.Encoding.UTF8, "application/json")
        };
        Authorise(request, token);
        try
        {
            // ResponseHeadersRead returns once headers arrive, and the body is read later by the
            // caller.
            var response = await _http.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, ct);
            SetReachable(true);
            return response;
        }
        catch (HttpRequestException unreachable)
        {
            SetReachable(false);
            throw Offline(unreachable);
        }
        catch (TaskCanceledException timedOut) when (!ct.IsCancellationRequested)
        {
            // Cancellation of the caller's own token is excluded here, so it propagates as
            // cancellation. Only other cancellations, such as timeouts, mark the gateway offline.
            SetReachable(false);
            throw Offline(timedOut);
        }
    }

    /// <summary>
    /// The headers every gateway call carries: the bearer, JSON as the
    /// accepted answer and, for the console, the tenant id it works within.
    /// </summary>
    public void Authorise(HttpRequestMessage request, string token)
    {
        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
        request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        // Only console calls with a tenant chosen carry the header. Admin calls never do.
        if (_session.Side == OpsSide.Console && _session.OrganisationId is { } org)
            request.Headers.TryAddWithoutValidation("X-Alnotra-Org", org.ToString());
    }

    private void SetReachable(bool reachable)
    {
        // The event is raised only on a change, so the banner repaints on transitions alone.
        if (IsReachable == reachable) return;
        IsReachable = reachable;
        ReachabilityChanged?.Invoke();
    }

    internal static OpsApiException Offline(Exception? inner) => new(
        "The Alnotra server could not be reached. Check the internet connection and try again.",
        "app.offline", 0, inner);

    /// <summary>
    /// Turn a failed gateway reply, problem+json when the server sent it,
    /// into an exception with a readable message and a stable code.
    /// </summary>
    internal static async Task<OpsApiException> ReadProblemAsync(HttpResponseMessage response, CancellationToken ct)
    {
        var status = (int)response.StatusCode;
        string? title = null;
        string? code = null;

        try
        {
            var body = await response.Content.ReadAsStringAsync(ct);
            // Bodies that are not JSON objects are skipped, as is malformed JSON, leaving the
            // status-based messages below.
            if (!string.IsNullOrWhiteSpace(body) && body.TrimStart().StartsWith('{'))
            {
                using var doc = JsonDocument.Parse(body);
                var root = doc.RootElement;
                // title and type are used only when they are strings.
                title = root.TryGetProperty("title", out var t) && t.ValueKind is JsonValueKind.String ? t.GetString() : null;
                code = root.TryGetProperty("type", out var y) && y.ValueKind is JsonValueKind.String ? y.GetString() : null;
            }
        }
        catch (JsonException)
        {
        }

        // A type that is a URL is not a stable code.
        if (code is not null && code.StartsWith("http", StringComparison.OrdinalIgnoreCase))
            code = null;

        var message = status switch
        {
            401 => title ?? "Your sign-in was not accepted. Sign in again.",
            403 => title ?? "Your role does not allow this.",
            404 => title ?? "That could not be found. It may have been removed, or the server needs updating.",
            429 => "Too many attempts. Wait a minute and try again.",
            >= 500 => title ?? "The server had a problem with this. Try again; if it keeps happening, tell the platform team.",
            _ => title ?? "The request could not be completed."
        };

        // A 4xx without a usable type has no code, and 5xx falls back to "app.fault".
        return new OpsApiException(message, code ?? (status >= 500 ? "app.fault" : null), status);
    }
}
