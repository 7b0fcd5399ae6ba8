namespace Alnotra.Core.Data.Tenancy;

public static class ProductLinks
{
    /// <summary>The token a product's open link puts the tenant id in.</summary>
    public const string TenantToken = "{tenantId}";

    /// <summary>
    /// Where this product lives, or the organisation's address if the product
    /// carries no specific link. Used to open the workspace.
    /// </summary>
    public static string Open(string appBaseUrl, string workspaceOpenPath, Guid tenantId) =>
        Combine(appBaseUrl, workspaceOpenPath, tenantId) ?? appBaseUrl;

    /// <summary>
    /// The product's own support path, against the organisation's address the
    /// same way Open is. A null path means the product has no support tooling.
    /// </summary>
    public static string? StaffSupport(string appBaseUrl, string? staffSupportPath, Guid tenantId) =>
        Combine(appBaseUrl, staffSupportPath, tenantId);

    /// <summary>
    /// Accepts an empty path (use the organisation's address) or a single rooted
    /// path with no spaces. Rejects an absolute URL, a bare "//host" form -
    /// whose authority is itself uri syntax - a backslash, and an over-long value,
    /// so a path is always a path rather than a second place to send a person.
    /// </summary>
    public static bool IsValidPath(string? path)
    {
        // A blank or null path is valid and means the organisation's address is used.
        if (string.IsNullOrWhiteSpace(path)) return true;
        var p = path.Trim();
        // The limit applies to the trimmed value.
        if (p.Length > 250) return false;
        // "//host" is read as a network address, not an absolute URL, and a
        // backslash is treated as a slash: each sends the path somewhere other
        // than the app's own, despite starting in the right place.
        return p.StartsWith('/') && !p.StartsWith("//", StringComparison.Ordinal)
            && !p.Contains(' ', StringComparison.Ordinal) && !p.Contains('\\', StringComparison.Ordinal);
    }

    private static string? Combine(string appBaseUrl, string? path, Guid tenantId)
    {
        // A blank base address also yields null, so Open then returns that blank base unchanged.
        if (string.IsNullOrWhiteSpace(path) || string.IsNullOrWhiteSpace(appBaseUrl)) return null;
        // Only the base's trailing slashes are trimmed; the path brings its own leading slash.
        // Every occurrence of the token is replaced, whatever its case.
        return appBaseUrl.TrimEnd('/')
            + path.Trim().Replace(TenantToken, tenantId.ToString(), StringComparison.OrdinalIgnoreCase);
    }
}
