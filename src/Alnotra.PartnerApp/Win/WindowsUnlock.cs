using Windows.Security.Credentials.UI;

namespace Alnotra.PartnerApp.Win;

/// <summary>The device's own lock on Windows: Windows Hello's face, fingerprint or PIN.</summary>
public static class WindowsUnlock
{
    /// <summary>
    /// Asks Windows Hello, showing <paramref name="reason"/>; true only once the user is verified.
    /// Cancelling, a busy device or no Windows Hello at all all come back false.
    /// </summary>
    public static async Task<bool> UnlockAsync(string reason)
    {
        try { return await UserConsentVerifier.RequestVerificationAsync(reason) == UserConsentVerificationResult.Verified; }
        catch (Exception) { return false; }
    }

    /// <summary>Whether Windows Hello is set up for this user, so <see cref="UnlockAsync"/> can ask it.</summary>
    public static async Task<bool> CanLockAsync()
    {
        try { return await UserConsentVerifier.CheckAvailabilityAsync() == UserConsentVerifierAvailability.Available; }
        catch (Exception) { return false; }
    }
}
