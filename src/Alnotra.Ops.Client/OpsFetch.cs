namespace Alnotra.Ops.Client;

/// <summary>
/// What <see cref="OpsWeb.FetchAsync"/> resolved to. A call either answers
/// here (<see cref="File"/>) or by taking the caller somewhere else
/// (<see cref="GoTo"/>).
/// </summary>
public sealed record OpsFetch(OpsFile? File, string? GoTo);
