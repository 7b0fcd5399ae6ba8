namespace Alnotra.Core.Data.Plans;

/// <summary>
/// What a tenant sees in one product workspace: the product and the settings resolved for it.
/// </summary>
public sealed record WorkspaceSettings(
    Guid TenantId, short ProductId, string ProductCode, IReadOnlyList<ResolvedSetting> Settings)
{
    /// <summary>The resolved setting with this <paramref name="code"/>, matched without regard to case, or <c>null</c> when there is none.</summary>
    public ResolvedSetting? Get(string code)
        => Settings.FirstOrDefault(s => string.Equals(s.Code, code, StringComparison.OrdinalIgnoreCase));
}
