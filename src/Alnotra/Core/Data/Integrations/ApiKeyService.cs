using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Alnotra.Core.Common.Results;
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;


namespace Alnotra.Core.Data.Integrations;

public sealed record CreatedApiKey(Guid ClientId, string Name, string Key, string Prefix, IReadOnlyList<string> Scopes);

public sealed class ApiKeyService
{
    // Lower-case letters and digits only — a URL-safe prefix that an operator
    // can read off a log line without it being mistaken for punctuation.
    private const string PrefixAlphabet = "abcdefghijklmnopqrstuvwxyz0123456789";

    // The secret half carries the entropy. Base62 over 40 characters is ~238
    // bits, comfortably past any scheme worth the name.
    private const string SecretAlphabet =
        "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

    /// <summary>
    /// Generate a key and the material to store for it. The plaintext is
    /// returned once here and is not derivable afterwards — callers must show
    /// it then or lose it.
    /// </summary>
    public static (string Key, string Prefix, byte[] Hash) NewKey()
    {
        // Eight characters from a 36-letter alphabet give 36^8 ≈ 2.8 × 10^12 prefixes. Nothing
        // here checks that a prefix is unused. Shape: "oc_" plus eight, eleven characters in all.
        var prefix = "oc_" + Random(PrefixAlphabet, 8);
        // The dot is in neither alphabet, so splitting at the first dot recovers the prefix. The
        // full key is 3 + 8 + 1 + 40 = 52 characters.
        var key = prefix + "." + Random(SecretAlphabet, 40);
        // The hash covers the whole key, prefix included, so a presented key must be hashed
        // exactly as received.
        return (key, prefix, Hash(key));
    }

    /// <summary>
    /// Hash a presented key the same way it was stored. SHA-256 rather than
    /// bcrypt: the input is itself ~238 bits of random secret, so there is
    /// nothing to brute-force, and the check runs on every request and has to
    /// stay quick.
    /// </summary>
    public static byte[] Hash(string key) => SHA256.HashData(Encoding.UTF8.GetBytes(key));

    /// <summary>
    /// Each character is an independent uniform draw from the OS generator, with no modulo bias.
    /// Over 62 letters, 40 draws give 40 × log2 62 ≈ 238 bits.
    /// </summary>
    private static string Random(string alphabet, int length)
    {
        var chars = new char[length];
        for (var i = 0; i < length; i++)
            chars[i] = alphabet[RandomNumberGenerator.GetInt32(alphabet.Length)];
        return new string(chars);
    }

    /// <summary>
    /// Scopes the admin can grant. An API client is a wire surface and gets a
    /// deliberately small list — never the operator powers. The catalogue is
    /// permissions-not-roles, so this fixes the categories that exist today; a
    /// key is intersected with this at request time, so even a key created
    /// before a category was removed loses it.
    /// </summary>
    public static readonly string[] KnownScopes =
    [
        // Each action category a product API client can need. Destructive and
        // confirmation-gated actions sit behind a key entry the same way they
        // sit behind a role permission — a key holding the category can still
        // not pay, because the payment rail re-checks as a tenant member.
        "tenants.read", "tenants.write", "tenants.admin", "permissions.register",
        "payments.read", "payments.write", "payments.refund", "payments.accounts",
        "payments.admin", "webhooks.manage", "events.read", "messages.send",
        "messages.read", "usage.write", "cases.read", "cases.write", "assist.report",
        "partners.read", "einvoice.write", "einvoice.read",
        "ops.write",
        "metrics.write",
        "templates.manage",
        "members.manage",
        "billing.read",
        "billing.manage",
        "practices.read",
        "practices.manage",
        "sessions.manage",
        "forms.submit",
    ];

    /// <summary>
    /// The action categories a product API client is ordinarily granted —
    /// applications like Alnotra Flow and Alnotra Forms work from this list rather than hand-typing
    /// it at every provision call. Deliberately a subset of <see cref="KnownScopes"/>,
    /// not an equal of it: tenant administration, the end-user identity keys,
    /// shared-login tokens and API-key management are upstream-operator powers a
    /// downstream product has no reason to hold, so they are not part of the
    /// default either — grant them deliberately, per client, if genuinely needed.
    /// </summary>
    public static readonly string[] ProductDefault =
    [
        "tenants.read", "tenants.write", "permissions.register",
        "payments.read", "payments.write", "payments.refund", "payments.accounts",
        "webhooks.manage", "events.read", "messages.send",
        "messages.read", "usage.write", "cases.read", "cases.write", "assist.report",
        "partners.read", "einvoice.write", "einvoice.read",
        "ops.write",
        "metrics.write",
        "templates.manage",
        "members.manage",
        "billing.read",
        "billing.manage",
        "practices.read",
        "practices.manage",
        "sessions.manage",
        "forms.submit",
    ];

    /// <summary>
    /// Null, an empty string, JSON null, malformed text and a non-string element all come back as
    /// an empty list, so an unreadable column grants no scopes. Entries are not checked against
    /// KnownScopes here.
    /// </summary>
    public static IReadOnlyList<string> ReadScopes(string? json)
    {
        try
        {
            return JsonSerializer.Deserialize<string[]>(json ?? "[]") ?? Array.Empty<string>();
        }
        catch (JsonException)
        {
            return Array.Empty<string>();
        }
    }
}
