namespace Alnotra.Console.Security;

/// <summary>The organisations a given console user belongs to — the source for
/// the org switcher.</summary>
public static class OrgDirectory
{
    /// <summary>Orgs the user belongs to.</summary>
    public static Task<IReadOnlyList<OrgChoice>> ForUserAsync(
        object db, Guid userId, CancellationToken ct)
    {
        // The operation string names this call to the gateway; renaming the method does not change
        // it.
        return Alnotra.Ops.Contracts.OpsGateway.Current.CallAsync<IReadOnlyList<OrgChoice>>("OrgDirectory.ForUserAsync", false, new object?[] { userId }, ct);
    }
}
