namespace Alnotra.Messaging.Jobs;

/// <summary>
/// Runs messaging work once per tenant; <see cref="RunSummary"/> reports the outcome of a pass.
/// </summary>
public sealed class TenantScopeRunner
{
    /// <summary>
    /// FirstError defaults to null. A pass carries at most one error message.
    /// </summary>
    public sealed record RunSummary(
        int TenantsProcessed,
        int TenantsFailed,
        int ItemsAffected,
        string? FirstError = null);
}
