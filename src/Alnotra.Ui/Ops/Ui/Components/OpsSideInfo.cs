using System.Reflection;
using System.Security.Claims;
using Alnotra.Ops.Client;

namespace Alnotra.Ops.Ui.Components;

/// <summary>One side the app can open, as the host registers it: which side it is, its name, the
/// assembly its pages are routed from, the layout they sit in, and how it starts.</summary>
///
/// <remarks>
/// <para><see cref="Shell.OpsRoot"/> takes every registered side, picks the one the account
/// opens, and starts it with <see cref="StartAsync"/> before the router is shown.</para>
/// </remarks>
public sealed class OpsSideInfo(
    OpsSide side,
    string name,
    Assembly pages,
    Type layout,
    Func<IServiceProvider, CancellationToken, Task<ClaimsPrincipal>> start)
{
    /// <summary>Which side this is.</summary>
    public OpsSide Side { get; } = side;

    /// <summary>The side's name as the switcher and settings show it.</summary>
    public string Name { get; } = name;

    /// <summary>The assembly whose routed pages make up the side.</summary>
    public Assembly Pages { get; } = pages;

    /// <summary>The layout every page of the side sits in.</summary>
    public Type Layout { get; } = layout;

    /// <summary>Brings the side up for the signed-in account and returns the user the screens see.</summary>
    public Task<ClaimsPrincipal> StartAsync(IServiceProvider services, CancellationToken ct) => start(services, ct);
}
