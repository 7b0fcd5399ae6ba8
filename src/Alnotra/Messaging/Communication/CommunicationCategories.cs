namespace Alnotra.Messaging.Communication;

public static class CommunicationCategories
{
    public const string Authentication = "AUTHENTICATION";
    public const string Utility = "UTILITY";
    public const string Marketing = "MARKETING";

    /// <summary>
    /// Maps our communication category code to the provider's own taxonomy
    /// (AUTHENTICATION/UTILITY/MARKETING) for a rate-card lookup. Password-reset, OTP and
    /// verification events map to AUTHENTICATION; the Marketing category maps to MARKETING;
    /// everything else maps to UTILITY.
    /// </summary>
    public static string ProviderCategoryFor(string ourCategory, string? eventCode = null)
    {
        // Event codes take priority over the category, so an OTP event in the Marketing category
        // still maps to AUTHENTICATION. Matching ignores case, e.g. SendOtpCode.
        if (eventCode is not null && (
                eventCode.Equals("PasswordReset", StringComparison.OrdinalIgnoreCase) ||
                eventCode.Contains("Otp", StringComparison.OrdinalIgnoreCase) ||
                eventCode.Contains("Verification", StringComparison.OrdinalIgnoreCase)))
        {
            return Authentication;
        }

        // Null or unknown categories fall back to UTILITY.
        return string.Equals(ourCategory, Marketing, StringComparison.OrdinalIgnoreCase)
            ? Marketing
            : Utility;
    }
}
