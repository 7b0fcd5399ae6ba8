namespace Alnotra.Shared.AppGateway;

/// <summary>What a client app's surface receives when a call is refused — `{code,status}` at the Web.</summary>
public sealed class AppProblem { public string Code { get; set; } public int Status { get; set; } }

/// <summary>
///   An attachment coming back from the gateway. Bytes rather than a stream.
/// </summary>
public sealed record AppFile(string FileName, string ContentType, byte[] Content);
