/*
 * Holds a TDS deductor's identity and checks it before use. Values, From and Fields all use one
 * fixed order of fourteen fields, so a list taken from Values, or captured against the keys in
 * Fields, rebuilds the same record through From. Problems returns a readable sentence for each
 * missing or misshapen part. IsTan checks the TAN's shape here, while the PAN and PIN checks come
 * from IndianFormats.
 */
namespace Alnotra.Core.Data.Partners;

using Alnotra.Core.Common.Validation;

/// <summary>The deductor — the one who withholds the tax. TDS needs more identity than GST: a TAN, a PAN, and the name of the person responsible.</summary>
public sealed record TdsDeductor(
    string Tan, string Pan, string Name, string Address, string City, string StateCode, string Pin,
    string Email, string Phone, string Type,
    string ResponsibleName, string ResponsibleDesignation, string ResponsiblePan, string ResponsibleMobile)
{
    /// <summary>The order the fields are captured and shown in.</summary>
    public string[] Values => [Tan, Pan, Name, Address, City, StateCode, Pin, Email, Phone, Type,
                               ResponsibleName, ResponsibleDesignation, ResponsiblePan, ResponsibleMobile];

    /// <summary>The parts that are missing or misshapen — each a sentence a person can read.</summary>
    public IReadOnlyList<string> Problems()
    {
        // Each check runs on its own and every failing one adds its sentence, so an empty list
        // means all six checks passed.
        List<string> problems = [];
        if (!IsTan(Tan))
        {
            problems.Add("The deductor's TAN is missing or not in the AAAA99999A format.");
        }
        if (!IndianFormats.IsPan(Pan))
        {
            problems.Add("The deductor's PAN is missing.");
        }
        if (string.IsNullOrWhiteSpace(Name) || string.IsNullOrWhiteSpace(Address) || string.IsNullOrWhiteSpace(City))
        {
            problems.Add("The deductor's name and address are incomplete.");
        }
        // Needs exactly two ASCII digits: "07" passes, but "7" or "0A" fails.
        if (StateCode.Length != 2 || !StateCode.All(char.IsAsciiDigit))
        {
            problems.Add("The deductor's state code (two digits) is missing.");
        }
        if (!IndianFormats.IsPinCode(Pin))
        {
            problems.Add("The deductor's PIN code is missing.");
        }
        // Email, phone, category and the responsible person's PAN and mobile are not checked here.
        if (string.IsNullOrWhiteSpace(ResponsibleName) || string.IsNullOrWhiteSpace(ResponsibleDesignation))
        {
            problems.Add("The responsible person's name and designation are missing.");
        }
        return problems;
    }

    /// <summary>
    /// Reads positions 0 to 13 in the order of Values. A list shorter than fourteen throws, and any
    /// extra entries are ignored.
    /// </summary>
    public static TdsDeductor From(IReadOnlyList<string> v) => new(v[0], v[1], v[2], v[3], v[4], v[5], v[6], v[7], v[8], v[9], v[10], v[11], v[12], v[13]);

    /// <summary>
    /// Needs four uppercase ASCII letters, five digits and one uppercase letter: "ABCD12345E"
    /// passes, while lowercase, null or any other length fails.
    /// </summary>
    public static bool IsTan(string? s) =>
        s is { Length: 10 } t
        && t[..4].All(char.IsAsciiLetterUpper) && t[4..9].All(char.IsAsciiDigit)
        && char.IsAsciiLetterUpper(t[9]);

    /// <summary>Field key and the label shown when it is missing.</summary>
    public static readonly (string, string)[] Fields =
    [
        ("partners.tds.deductor.tan", "TAN"),
        ("partners.tds.deductor.pan", "PAN"),
        ("partners.tds.deductor.name", "Name"),
        ("partners.tds.deductor.address", "Address"),
        ("partners.tds.deductor.city", "City"),
        ("partners.tds.deductor.stateCode", "State code"),
        ("partners.tds.deductor.pin", "PIN"),
        ("partners.tds.deductor.email", "Email"),
        ("partners.tds.deductor.phone", "Phone"),
        ("partners.tds.deductor.type", "Deductor category"),
        ("partners.tds.responsible.name", "Responsible person"),
        ("partners.tds.responsible.designation", "Designation"),
        ("partners.tds.responsible.pan", "Responsible person's PAN"),
        ("partners.tds.responsible.mobile", "Responsible person's mobile")
    ];
}
