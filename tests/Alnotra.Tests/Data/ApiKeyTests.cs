/*
 * Checks that new API keys take the form prefix.secret, that the stored hash is reproducible from
 * the full key and changes with any added character, and that product default scopes are a subset
 * of the known scopes without tenant admin.
 */
using Alnotra.Core.Data.Integrations;

namespace Alnotra.Tests.Data;

public class ApiKeyTests
{
    [Fact]
    public void New_keys_are_shaped_hashed_and_scoped()
    {
        var (key, prefix, hash) = ApiKeyService.NewKey();
        Assert.Matches("^oc_[a-z0-9]{8}$", prefix);
        Assert.Matches("^oc_[a-z0-9]{8}\\.[A-Za-z0-9]{40}$", key);
        Assert.Equal(prefix, key[..key.IndexOf('.')]);
        Assert.Equal(hash, ApiKeyService.Hash(key));
        Assert.NotEqual(hash, ApiKeyService.Hash(key + " "));
        Assert.NotEqual(key, ApiKeyService.NewKey().Key);

        Assert.Subset(ApiKeyService.KnownScopes.ToHashSet(), ApiKeyService.ProductDefault.ToHashSet());
        Assert.DoesNotContain("tenants.admin", ApiKeyService.ProductDefault);
        Assert.Equal(["cases.read", "x"], ApiKeyService.ReadScopes("""["cases.read","x"]"""));
        // Null, empty, a JSON null, broken JSON and an array of numbers all yield no scopes.
        foreach (var bad in new[] { null, "", "null", "{", "[1]" })
            Assert.Empty(ApiKeyService.ReadScopes(bad));
    }
}
