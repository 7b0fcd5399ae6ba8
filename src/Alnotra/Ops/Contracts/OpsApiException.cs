namespace Alnotra.Ops.Contracts;

/// <summary>
/// A boundary failure the app should react to, not show raw. <see cref="IsOffline"/>
/// means the request never arrived; anything else is an answer from a running server.
/// </summary>
public sealed class OpsApiException(string message, string code, int status, Exception? inner = null)
    : Exception(message, inner)
{
    public const string Offline = "app.offline";
    public const string SignedOut = "app.signed_out";
    public const string ServerFault = "app.fault";

    /// <summary>A stable reason the server gave, or one the boundary assigned.</summary>
    public string Code { get; } = code;

    /// <summary>
    /// The HTTP status, which counts on its own for the sign-out and forbidden checks.
    /// </summary>
    public int Status { get; } = status;

    /// <summary>
    /// Offline is judged only by Code, never by Status.
    /// </summary>
    public bool IsOffline => Code == Offline;

    /// <summary>
    /// A 401 counts as signed out even when the server sent a different code.
    /// </summary>
    public bool IsSignedOut => Code == SignedOut || Status == 401;

    public bool IsForbidden => Status == 403;
}
