// EnquiryChoices: small lists / maps, fine as plain collections.
// CleanEnquiry:   the sanitized enquiry fields.

namespace Alnotra.Core.Common.Forms;

/// <summary>The choices lists for an enquiry form (kinds, products,
/// dependent maps).</summary>
public sealed record EnquiryChoices(
    IReadOnlyCollection<string> Kinds,
    IReadOnlyCollection<string> Products,
    bool ProductForced,
    IReadOnlyDictionary<string, IReadOnlyCollection<string>> BusinessTypes,
    IReadOnlyDictionary<string, int> SizeMax,
    IReadOnlyCollection<string> SellProducts,
    IReadOnlyDictionary<string, string> States,
    IReadOnlyCollection<string> BlockedEmailDomains);

/// <summary>Sanitized enquiry handed to a channel.</summary>
public sealed record CleanEnquiry(
    string? Kind,
    string? Name,
    string? Mobile,
    string? Email,
    string? Business,
    string? StateCode,
    string? CityCode,
    string? CityName,
    string? Message,
    string? Product,
    string? BusinessType,
    int? Size,
    bool Demo,
    string? BestTime,
    string? PartnerType,
    IReadOnlyList<string> SellProducts,
    string? Territory,
    int? Years,
    string? SellsToday,
    string? Gstin,
    string? Offer,
    string? Website,
    string? Subject)
{
    /// <summary>First space-delimited token of the name, or the name
    /// itself when there is none.</summary>
    public string? FirstName =>
        Name?.Split(' ', StringSplitOptions.RemoveEmptyEntries).FirstOrDefault() ?? Name;
}
