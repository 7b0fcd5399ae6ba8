// A stand-in for the Alnotra server, for development only; not the product.
extern alias alnotra;
using System.Text.Json;
using alnotra::Alnotra.Shared.AppGateway;

namespace Alnotra.Stubs.AlnotraServer;

/// <summary>
/// The app gateway: POST /app/v1/{c|q}/{name} with a JSON array of positional arguments and a
/// bearer token. Each operation the stand-in models is registered by name; any other answers 404
/// problem+json. Replies are JSON in <see cref="AppJson.Options"/>, 204 when there is nothing to
/// say, and failures problem+json with the message as title and a stable code as type.
/// </summary>
public sealed class Gateway(Tokens tokens, ILogger<Gateway> log)
{
    readonly Dictionary<string, (bool Command, Func<Call, object?> Run)> operations = [];

    public void Query(string name, Func<Call, object?> run) => operations.Add(name, (false, run));

    public void Command(string name, Func<Call, object?> run) => operations.Add(name, (true, run));

    public int Count => operations.Count;

    public async Task<IResult> HandleAsync(string kind, string name, HttpRequest request)
    {
        JsonElement[] args;
        try
        {
            using var doc = await JsonDocument.ParseAsync(request.Body);
            args = doc.RootElement.ValueKind == JsonValueKind.Array
                ? doc.RootElement.EnumerateArray().Select(a => a.Clone()).ToArray()
                : [];
        }
        catch (JsonException)
        {
            args = [];
        }

        lock (Registry.Gate)
        {
            var (caller, refusal) = tokens.Read(request.Headers.Authorization.ToString());
            if (caller is null)
                return Problem(401, refusal!, refusal switch
                {
                    "auth.missing" => "Sign in to carry on.",
                    "auth.expired" => "Your sign-in has expired.",
                    _ => "Your sign-in has ended. Sign in again.",
                });

            if (!operations.TryGetValue(name, out var operation) || operation.Command != (kind == "c"))
                return Problem(404, "app.not_found", $"The operation '{name}' is not served by this stand-in.");

            try
            {
                var result = operation.Run(new Call(caller, args, $"{request.Scheme}://{request.Host}"));
                log.LogInformation("{Kind} {Name} by {Account}", kind, name, caller.Account.Label);
                return result is null ? Results.NoContent() : Results.Json(result, AppJson.Options);
            }
            catch (GatewayProblem problem)
            {
                log.LogInformation("{Kind} {Name} by {Account} refused: {Type} {Title}", kind, name, caller.Account.Label, problem.Type, problem.Message);
                return Problem(problem.Status, problem.Type, problem.Message);
            }
            catch (Exception e) when (e is JsonException or InvalidOperationException or FormatException or NotSupportedException)
            {
                return Problem(400, "app.bad_arguments", $"The arguments of '{name}' could not be read: {e.Message}");
            }
        }
    }

    static IResult Problem(int status, string type, string title) =>
        Results.Json(new { type, title, status }, statusCode: status, contentType: "application/problem+json");
}

/// <summary>One gateway call: who makes it and its positional arguments.</summary>
public sealed class Call(Caller caller, JsonElement[] args, string origin)
{
    public Caller Caller { get; } = caller;

    /// <summary>The address the call came in on ("https://localhost:7104"), for the links it hands out.</summary>
    public string Origin { get; } = origin;

    /// <summary>The argument at <paramref name="index"/>, or default when it was not sent.</summary>
    public T Arg<T>(int index) =>
        index < args.Length && args[index].ValueKind != JsonValueKind.Null
            ? args[index].Deserialize<T>(AppJson.Options)!
            : default!;
}

/// <summary>A refusal an operation answers with; it reaches the app as problem+json.</summary>
public sealed class GatewayProblem(int status, string type, string title) : Exception(title)
{
    public int Status { get; } = status;
    public string Type { get; } = type;

    public static GatewayProblem NotFound(string title) => new(404, "app.not_found", title);
    public static GatewayProblem Forbidden(string title) => new(403, "app.forbidden", title);
    public static GatewayProblem Invalid(string title) => new(400, "app.invalid", title);
    public static GatewayProblem Conflict(string title) => new(409, "app.conflict", title);
}
