namespace Alnotra.Core.Data.Tenancy;

/// <summary>Pure policy helpers for public signup, kept free of I/O so they are unit-testable.</summary>
public static class SignupPolicy
{
    public const string Refusal = "Please use a permanent email address; this provider gives throw-away addresses.";

    /// <summary>Split a stored comma/semicolon/newline separated domain list into canonical entries.</summary>
    public static IReadOnlyList<string> Parse(string? list) =>
        (list ?? "").Split(new[] { ',', ';', '\n', '\r', ' ' }, StringSplitOptions.RemoveEmptyEntries)
            .Select(d => d.Trim().TrimStart('@').ToLowerInvariant())
            .Where(d => d.Length is > 2 and <= 100 && d.Contains('.', StringComparison.Ordinal))
            .Distinct()
            .ToList();

    /// <summary>True when the email's host is a blocked disposable domain (exact or a subdomain of an entry).</summary>
    public static bool IsBlocked(string? email, IReadOnlyList<string> domains)
    {
        // LastIndexOf takes the host after the final '@'. A null email or one with no '@' is never
        // blocked.
        var at = email?.LastIndexOf('@') ?? -1;
        if (at < 0) return false;
        var host = email![(at + 1)..].Trim().ToLowerInvariant();
        // The "." prefix matches subdomains only. "a.b.com" matches entry "b.com", but "ab.com"
        // does not. Entries must be lowercase, as Parse produces.
        return domains.Any(d => host == d || host.EndsWith("." + d, StringComparison.Ordinal));
    }
}
