/*
 * Immutable record grouping a base URL, auth, generate and cancel paths, client and user
 * credentials, and a Gstin.
 */
namespace Alnotra.Core.Data.Billing
{
    public sealed record GspSettings(
        string BaseUrl,
        string AuthPath,
        string GeneratePath,
        string CancelPath,
        string ClientId,
        string ClientSecret,
        string Username,
        string Password,
        string Gstin);
}
