/*
 * Names the setting keys that tune signup risk scoring, holding and review, and declares the
 * records that carry one signup's details into scoring and its outcome back out. All lists ten of
 * the eleven keys; VerifyBusinessEmail is not in it.
 */
namespace Alnotra.Core.Data.Tenancy;

/// Setting keys for public signup risk scoring, so weights and thresholds can be tuned without a release.
public static class SignupRiskSettings
{
    public const string HoldEnabled = "signup.risk.hold_enabled";
    public const string HoldScore = "signup.risk.hold_score";
    public const string DisposableDomain = "signup.risk.disposable_domain";
    public const string RepeatIp = "signup.risk.repeat_ip";
    public const string HighVelocityIp = "signup.risk.high_velocity_ip";
    public const string HighVelocityCount = "signup.risk.high_velocity_count";
    public const string RepeatEmail = "signup.risk.repeat_email";
    public const string NoPhone = "signup.risk.no_phone";
    public const string ImplausibleName = "signup.risk.implausible_name";
    public const string ReviewExpiryDays = "signup.review_expiry_days";
    public const string VerifyBusinessEmail = "signup.verify_business_email";

    public static readonly IReadOnlyList<string> All =
    [
        HoldEnabled, HoldScore, DisposableDomain, RepeatIp, HighVelocityIp,
        HighVelocityCount, RepeatEmail, NoPhone, ImplausibleName, ReviewExpiryDays
    ];
}

/// <summary>
/// The emails, phone and legal name may be null. Trade name, owner name and IP address are
/// non-nullable strings.
/// </summary>
public sealed record SignupRiskInput(
    string? BusinessEmail, string? OwnerEmail, string? Phone, bool PhoneVerified,
    string? LegalName, string TradeName, string OwnerName, string IpAddress);

/// <summary>
/// Score is the total, Reasons lists the factors behind it, and Held tells whether the signup was
/// held.
/// </summary>
public sealed record SignupRiskResult(int Score, IReadOnlyList<string> Reasons, bool Held);
