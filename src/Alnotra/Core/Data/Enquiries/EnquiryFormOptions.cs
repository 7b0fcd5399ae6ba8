namespace Alnotra.Core.Data.Enquiries;

/// <summary>
/// The public enquiry form's configuration, bound from the <c>Forms</c> section — signing key,
/// limits, Turnstile settings.
/// </summary>
public sealed class EnquiryFormOptions
{
    /// <summary>
    /// Must match the configuration section these options are bound from.
    /// </summary>
    public const string SectionName = "Forms";

    /// <summary>
    /// HMAC key that signs every fill-time and form nonce — a random string of 32+ characters.
    /// </summary>
    public string? SigningKey { get; set; }

    /// <summary>Soft floor on a human's fill time, in seconds — a humanly possible form can't be faster.</summary>
    public int MinSeconds { get; set; } = 3;

    /// <summary>The age, in hours, past which a form nonce is stale and the submit is refused.</summary>
    public int MaxHours { get; set; } = 2;

    public bool LogCodes { get; set; }

    /// <summary>
    /// Starts as an empty instance, so it is non-null when the Forms section has no Turnstile
    /// block.
    /// </summary>
    public TurnstileOptions Turnstile { get; set; } = new();
}

/// <summary>Cloudflare Turnstile — the human check.</summary>
public sealed class TurnstileOptions
{
    /// <summary>The verify endpoint itself.</summary>
    public string VerifyUrl { get; set; } = "https://challenges.cloudflare.com/turnstile/v0/siteverify";

    /// <summary>The secret the server verifies against.</summary>
    public string? Secret { get; set; }
}
