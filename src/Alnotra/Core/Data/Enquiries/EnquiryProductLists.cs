/*
 * Holds static option data for the public enquiry form: business types and a size question keyed
 * by the same three volume codes, a flat services list, and default consent and thank-you text.
 * The collections are built once at type initialisation and typed read-only. Each FormOption here
 * gets a code, a label and null as its third value. Indexing either dictionary with a code not
 * among its three keys throws KeyNotFoundException, so unknown volumes need TryGetValue.
 */
using Alnotra.Core.Common.Forms;

namespace Alnotra.Core.Data.Enquiries;

/// <summary>The option lists the public enquiry form binds to — business types and services.</summary>
public static class EnquiryProductLists
{
    /// <summary>
    /// Codes are unique within a volume, but "other" occurs under all three, so a business type
    /// code alone does not identify its volume.
    /// </summary>
    public static readonly IReadOnlyDictionary<string, IReadOnlyList<FormOption>> BusinessTypes =
        new Dictionary<string, IReadOnlyList<FormOption>>
        {
            ["DM"] =
            [
                new("restaurant", "Restaurant", null), new("cafe", "Café", null), new("qsr", "Quick-service / fast food", null),
                new("bakery", "Bakery", null), new("sweets", "Sweet shop", null), new("bar", "Bar / lounge", null),
                new("cloud", "Cloud kitchen", null), new("other", "Other food business", null),
            ],
            ["HS"] =
            [
                new("hotel", "Hotel", null), new("homestay", "Homestay", null), new("resort", "Resort", null),
                new("guesthouse", "Guest house", null), new("hostel", "Hostel", null), new("other", "Other stay", null),
            ],
            ["KG"] =
            [
                new("retail", "Retail shop", null), new("wholesale", "Wholesale / distribution", null), new("manufacturing", "Manufacturing", null),
                new("services", "Services", null), new("other", "Other trade", null),
            ],
        };

    /// <summary>The unit counted for each volume's size question, with its upper bound.</summary>
    public static readonly IReadOnlyDictionary<string, (string Unit, int MaxValue)> Size =
        new Dictionary<string, (string Unit, int MaxValue)>
        {
            // Each entry pairs the counted unit with its upper bound: a "DM" size question counts
            // Outlets up to 500, an "HS" one Rooms up to 5000.
            ["DM"] = ("Outlets", 500),
            ["HS"] = ("Rooms", 5000),
            ["KG"] = ("Branches", 500),
        };

    /// <summary>
    /// Not keyed by volume code, unlike the two dictionaries above.
    /// </summary>
    public static readonly IReadOnlyList<FormOption> Services =
    [
        new("CUSTOM", "Custom software", null), new("WEB", "Website / app", null), new("IT", "IT support", null),
    ];

    /// <summary>The default consent line.</summary>
    public const string DefaultConsent = "I agree to be contacted by call, SMS, WhatsApp and e-mail about this enquiry, and to the Privacy Policy.";

    /// <summary>The default confirmation line.</summary>
    public const string DefaultThankYou = "We reply within one working day.";
}
