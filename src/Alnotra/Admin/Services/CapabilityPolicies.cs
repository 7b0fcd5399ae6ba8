namespace Alnotra.Admin.Services;

/// <summary>
///     Capability policy names.
/// </summary>
public static class CapabilityPolicies
{
    /// <summary>
    ///     The policy name for a capability code.
    /// </summary>
    public static string For(string code) => "cap:" + code;
}
