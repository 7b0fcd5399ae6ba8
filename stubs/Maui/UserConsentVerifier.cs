// Stand-in for Windows Hello's Windows.Security.Credentials.UI.UserConsentVerifier and its result
// enums (WinRT, which plain net10.0 does not have). There is no Windows Hello here: it answers
// that no verifier device is present, and a verification is never granted.
namespace Windows.Security.Credentials.UI;

/// <summary>Stand-in: asks the user to confirm their presence with Windows Hello.</summary>
public static class UserConsentVerifier
{
    public static Task<UserConsentVerifierAvailability> CheckAvailabilityAsync()
        => Task.FromResult(UserConsentVerifierAvailability.DeviceNotPresent);

    public static Task<UserConsentVerificationResult> RequestVerificationAsync(string message)
        => Task.FromResult(UserConsentVerificationResult.DeviceNotPresent);
}

/// <summary>Stand-in: whether a Windows Hello verifier can be asked.</summary>
public enum UserConsentVerifierAvailability
{
    Available = 0,
    DeviceNotPresent = 1,
    NotConfiguredForUser = 2,
    DisabledByPolicy = 3,
    DeviceBusy = 4,
}

/// <summary>Stand-in: how a Windows Hello verification ended.</summary>
public enum UserConsentVerificationResult
{
    Verified = 0,
    DeviceNotPresent = 1,
    NotConfiguredForUser = 2,
    DisabledByPolicy = 3,
    DeviceBusy = 4,
    RetriesExhausted = 5,
    Canceled = 6,
}
