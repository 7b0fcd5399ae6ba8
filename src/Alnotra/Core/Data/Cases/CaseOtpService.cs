/*
 * Fixes portal OTP limits: ten-minute expiry, at most three per window.
 */
namespace Alnotra.Core.Data.Cases;

/// <summary>Portal-OTP sub-service.</summary>
public sealed class CaseOtpService
{
    public const int ExpiryMinutes = 10;
    public const int MaxPerWindow = 3;
}
