using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Ops;

/// <summary>
/// What the ops side needs from assist scopes: the names for the screens, and the split of a scope's
/// code string into the permissions the browser carries.
/// </summary>
/// <remarks>
/// The fixed codes the server understands are <see cref="Diagnostics"/>, <see cref="Support"/> and
/// <see cref="FullMirror"/>; <see cref="BuiltIn"/> is the catalogue every product is seeded with.
/// </remarks>
public sealed class AssistScopeService
{
    /// <summary>The scope for "show me, read-only": the permissions are named and the overlay names them.</summary>
    public const string Diagnostics = "Diagnostics";

    /// <summary>The scope for "fix it for me": diagnostics plus the everyday fixes support makes.</summary>
    public const string Support = "Support";

    /// <summary>"Everything the owner can do"; gated on the capability and on the owner's consent.</summary>
    public const string FullMirror = "FullMirror";

    /// <summary>The wildcard in a scope's code string: the grant applies to every permission the role has.</summary>
    public const string Everything = "*";

    /// <summary>The most permissions an assist can be started with, on top of the scope's own names.</summary>
    public const int MaxExtraPermissions = 15;

    private readonly IOpsGateway _gw;

    public AssistScopeService(IOpsGateway gw)
    {
        _gw = gw;
    }

    /// <summary>
    /// A product's active scopes, in order. A <see langword="null" /> <paramref name="productId" /> means
    /// the built-in set only.
    /// </summary>
    public Task<IReadOnlyList<AssistScopeView>> ForProductAsync(short? productId, CancellationToken ct = default)
    {
        // The operation name comes from nameof, giving "AssistScopeService.ForProductAsync", so
        // renaming the class or the method changes what the gateway is asked for. A null product
        // id is passed as is.
        return _gw.CallAsync<IReadOnlyList<AssistScopeView>>(
            nameof(AssistScopeService) + "." + nameof(ForProductAsync),
            false,
            args: new object?[] { productId },
            ct: ct);
    }

    /// <summary>Splits a scope's code string into permission codes: spaces, commas, semicolons or line breaks.</summary>
    public static IReadOnlyList<string> Split(string? codes)
    {
        // Null or blank input gives an empty list, never null. Tabs also split, and a "\r\n" pair
        // leaves no empty entry. Duplicates go by exact, case-sensitive match, keeping first
        // order: "a, b;a\r\nA" gives a, b, A.
        return string.IsNullOrWhiteSpace(codes)
            ? new List<string>()
            : codes
                .Split(new[] { ' ', ',', ';', '\n', '\r', '\t' }, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                .Distinct(StringComparer.Ordinal)
                .ToList();
    }

    /// <summary>Joins permission codes the way they are stored: single-space-separated, or <see langword="null" /> when there are none.</summary>
    public static string? Join(IEnumerable<string> codes)
    {
        // Blank entries are dropped and duplicates removed case-sensitively; the rest stay as
        // given, so ["a", "", "a", "b"] joins to "a b".
        List<string> kept = codes
            .Where(c => !string.IsNullOrWhiteSpace(c))
            .Distinct(StringComparer.Ordinal)
            .ToList();
        // No codes store as null rather than an empty string, and Split reads null back as an
        // empty list.
        return kept.Count == 0 ? null : string.Join(' ', kept);
    }

    /// <summary>The permissions an assist carries: the scope's own names, then the owner's extras (deduplicated).</summary>
    public static IReadOnlyList<string> Permissions(AssistScopeView scope, IEnumerable<string> extras)
    {
        // The scope's own codes come first and keep their place, so an extra that repeats one adds
        // nothing. The "*" wildcard passes through as an ordinary code.
        return scope.PermissionCodes.Concat(extras).Distinct(StringComparer.Ordinal).ToList();
    }

    /// <summary>
    /// The catalogue every product is seeded with. The codes are the fixed ones the screen and the
    /// server understand: the two named scopes and the mirror.
    /// </summary>
    public static readonly IReadOnlyList<AssistScope> BuiltIn =
    [
        new AssistScope
        {
            // Diagnostics and Support reuse their code as the display name and set no permission
            // codes here. Only the full mirror sets the wildcard, a capability and explicit
            // consent.
            Code = Diagnostics,
            Name = Diagnostics,
            Description = "Look at the screens needed to find a fault (read-only views). The product names the permissions.",
            SortOrder = 10
        },
        new AssistScope
        {
            Code = Support,
            Name = Support,
            Description = "Diagnostics plus the everyday fixes support makes. The product names the permissions.",
            SortOrder = 20
        },
        new AssistScope
        {
            Code = FullMirror,
            Name = "Full mirror",
            Description = "Everything the owner can see and do. Only with the capability assist.full_mirror and the owner's explicit consent.",
            PermissionCodes = Everything,
            RequiredCapability = "assist.full_mirror",
            ExplicitConsent = true,
            SortOrder = 30
        }
    ];
}
