using System.Collections.Generic;

namespace Alnotra.Shared.AppGateway;

/// <summary>
/// One method in the app registry — its name, whether it's a command or a query,
/// the ordered list of its parameter names, and the declarative access policy
/// enforced before any invocation happens.
/// </summary>
public sealed class AppMethod
{
    /// <summary>
    /// ParameterNames is an ordered list, so its order must match the method's parameters. It
    /// defaults to an empty array rather than null.
    /// </summary>
    public required string Name { get; set; }
    public string[] ParameterNames { get; set; } = [];
    public bool IsCommand { get; set; }

    /// <summary>Policies that must ALL hold (AND-semantics).</summary>
    public List<string> Policies { get; set; } = [];

    /// <summary>Policies where AT LEAST ONE must hold (OR-semantics).</summary>
    public List<string> AnyOf { get; set; } = [];
}

/// <summary>
/// The UI-to-domain boundary's method registry.
/// </summary>
public sealed class AppGatewayRegistry
{
    /// <summary>
    /// One shared base policy for every method.
    /// </summary>
    public string BasePolicy { get; set; }
}

/// <summary>Shared Gateway-enforcement options.</summary>
public sealed class AppGatewayOptions
{
    /// <summary>
    /// Configuration section these options bind from. When AnyNetwork is true, any network is
    /// accepted in place of the ClientIds allowlist.
    /// </summary>
    public const string Section = "App";

    /// <summary>Allowlisted client ids.</summary>
    public List<string> ClientIds { get; set; }

    /// <summary>
    /// Whether any network is accepted instead of the allowlisted <see cref="ClientIds"/>.
    /// </summary>
    public bool AnyNetwork { get; set; }
}
