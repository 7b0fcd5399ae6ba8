namespace Alnotra.Core.Common.Forms;

/// <summary>
/// The stable export contract for an enquiry submission. These names are the
/// keys of a submission's data and must not change once submissions exist.
/// </summary>
public static class EnquiryFields
{
    /// <summary>
    /// Keys are exact, case-sensitive camelCase strings; a renamed constant would no longer find
    /// data stored under its old key.
    /// </summary>
    public const string Kind = "kind";
    public const string Name = "name";
    public const string Dial = "dial";
    public const string Mobile = "mobile";
    public const string Email = "email";
    public const string Business = "business";
    public const string State = "state";
    public const string City = "city";
    /// <summary>
    /// This is a key, while CityNotListed below is a City value; keep the two strings apart.
    /// </summary>
    public const string CityOther = "cityOther";
    public const string Message = "message";
    public const string Consent = "consent";

    public const string Product = "product";
    public const string BusinessType = "businessType";
    public const string Size = "size";
    public const string Demo = "demo";
    public const string BestTime = "bestTime";

    public const string PartnerType = "partnerType";
    public const string SellProducts = "sellProducts";
    public const string Territory = "territory";
    public const string Years = "years";
    public const string SellsToday = "sellsToday";
    public const string Gstin = "gstin";

    public const string Offer = "offer";

    public const string Website = "website";

    public const string Subject = "subject";
    public const string Brochure = "brochure";

    /// <summary>Client-supplied spam-gate verdict.</summary>
    public const string Captcha = "captcha";

    /// <summary>The city "ask us" value.</summary>
    public const string CityNotListed = "other";
}
