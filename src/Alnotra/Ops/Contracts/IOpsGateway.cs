namespace Alnotra.Ops.Contracts;

/// <summary>
/// The app's one door to the server: every operation is a name, whether it changes anything,
/// and its positional arguments. The typed proxies of this assembly call through it, and the app
/// gives them the HTTP implementation.
/// </summary>
public interface IOpsGateway
{
    /// <summary>Calls the named operation and decodes its reply; an empty reply is default.</summary>
    Task<T?> CallAsync<T>(string name, bool command, object?[]? args, CancellationToken ct = default);

    /// <summary>Calls the named operation for its effect alone.</summary>
    Task RunAsync(string name, bool command, object?[]? args, CancellationToken ct = default);
}
