using System.Collections.Generic;
using System.Linq;

namespace Alnotra.Core.Common.Forms;

/// <summary>
/// The fixed enquiry kinds, in label order, with their bits, consent numbers and wording.
/// </summary>
public static class EnquiryKinds
{
    /// <summary>
    /// Every switch below matches these values case-sensitively. An unmatched string falls to the
    /// default arm, which Number and Label treat as customer.
    /// </summary>
    public const string Customer = "customer";
    public const string Partner = "partner";
    public const string Vendor = "vendor";
    public const string Other = "other";

    /// <summary>Consent kind number for a brand's own kinds.</summary>
    public const byte OwnNumber = 5;

    /// <summary>
    /// Order here sets the order FromMask returns and matches bits 1, 2, 4 and 8. For example, mask
    /// 5 gives customer then vendor. A kind added here also needs a Bit case, or FromMask never
    /// lists it.
    /// </summary>
    public static readonly IReadOnlyList<string> All = [Customer, Partner, Vendor, Other];

    /// <summary>
    /// Null or any other casing gives false, since each pattern compares exact strings. IsOwnCode
    /// relies on this to keep the four common names out of own codes.
    /// </summary>
    public static bool IsCommon(string kind) => kind is Customer or Partner or Vendor or Other;

    /// <summary>
    /// A brand's own kind code: 2 to 10 characters, a lower-case ASCII letter first, then
    /// lower-case ASCII letters or digits, and not one of the four common kinds.
    /// </summary>
    public static bool IsOwnCode(string code) =>
        code is { Length: >= 2 and <= 10 }
        && char.IsAsciiLetterLower(code[0])
        && code.All(ch => char.IsAsciiLetterLower(ch) || char.IsAsciiDigit(ch))
        && !IsCommon(code);

    /// <summary>
    /// Bit of a common kind in a kinds mask; 0 for any other kind.
    /// </summary>
    public static int Bit(string kind) => kind switch
    {
        Customer => 1 << 0,
        Partner => 1 << 1,
        Vendor => 1 << 2,
        Other => 1 << 3,
        _ => 0,
    };

    /// <summary>The kind names a mask marks as set.</summary>
    public static IReadOnlyList<string> FromMask(int mask) =>
        All.Where(k => (mask & Bit(k)) != 0).ToList();

    /// <summary>The consent kind number for a kind string; anything else counts as customer.</summary>
    public static byte Number(string kind) => kind switch
    {
        Partner => 2,
        Vendor => 3,
        Other => 4,
        _ => 1,
    };

    /// <summary>The kind back out of a stored consent number.
    /// Unknown numbers read as customer.</summary>
    public static string FromNumber(byte? n) => n switch
    {
        2 => Partner,
        3 => Vendor,
        4 => Other,
        _ => Customer,
    };

    /// <summary>Default heading wording for a kind.</summary>
    public static string Label(string kind, string product) => kind switch
    {
        Partner => "I want to become a partner",
        Vendor => "I want to supply / work with you",
        Other => "Something else",
        _ => string.IsNullOrWhiteSpace(product) ? "I want to talk to sales" : "I want to use " + product,
    };

    /// <summary>Short title for a kind.</summary>
    public static string Title(string kind) => kind switch
    {
        Partner => "Partner",
        Vendor => "Vendor",
        Other => "Other",
        _ when IsOwnCode(kind) => char.ToUpperInvariant(kind[0]) + kind[1..],
        _ => "Customer",
    };
}
