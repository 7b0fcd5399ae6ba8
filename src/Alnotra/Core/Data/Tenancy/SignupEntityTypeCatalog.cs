/*
 * Describes the business types a visitor can pick at signup and turns them into the options shown
 * to them. BuiltIn holds five fixed entries, and BuiltInProduct maps each one's code to a product
 * code. ToOption combines an entry with its optional Product to build an option, including the
 * resolved handoff address and fallback labels. ForProduct narrows a list of options to one
 * product. DefaultFor picks which option to preselect.
 */
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Tenancy;

/// Given the product they chose (code), which signup onboarding option(s) to offer, and which one is
/// the single default when only one applies.
public sealed class SignupEntityTypeCatalog
{
    /// <summary>
    /// This code is not among the BuiltIn entries, so BuiltInProduct maps it to null, as it does
    /// any unknown code.
    /// </summary>
    public const string Other = "OTHER";

    /// Built-in signup entity types.
    public static IReadOnlyList<SignupEntityType> BuiltIn { get; } =
    [
        new SignupEntityType { Code = "HOTEL",      Name = "Hotel, resort or homestay", Caption = "Rooms, bookings, front desk and housekeeping.", Icon = "bed",       SortOrder = 10, TradeNameHint = "The name guests know.", WorkspaceLabel = "Property name", WorkspaceHint = "As guests know it, e.g. Lakeview Residency Udaipur.", SizeLabel = "Number of rooms",    SizeHint = "Rooms you let out. Plans priced per room use this.", SizeRequired = true },
        new SignupEntityType { Code = "AGENCY",     Name = "Travel agency",       Caption = "Book rooms at partner hotels for your clients and earn commission. Needs KYC and an agreement.", Icon = "plane", SortOrder = 20, Flow = SignupEntityFlow.Handoff, HandoffPath = "/agent/register" },
        new SignupEntityType { Code = "RESTAURANT", Name = "Restaurant, café or cloud kitchen", Caption = "Menus, orders, kitchen and billing.", Icon = "utensils", SortOrder = 30, TradeNameHint = "The name customers know.", WorkspaceLabel = "Outlet name", WorkspaceHint = "As customers know it, e.g. Spice Route Indore.", SizeLabel = "Number of tables", SizeHint = "Optional. Leave blank for a takeaway or cloud kitchen." },
        new SignupEntityType { Code = "RETAIL",     Name = "Shop, trader or distributor", Caption = "GST billing, stock, accounts and returns.", Icon = "store", SortOrder = 40, TradeNameHint = "The name on your board.", WorkspaceLabel = "Business place name", WorkspaceHint = "Your shop or godown, e.g. Sharma Traders Siyaganj.", SizeLabel = "Billing counters", SizeHint = "Optional." },
        new SignupEntityType { Code = "EDUCATION",  Name = "School, college or coaching centre", Caption = "Admissions, fees, attendance, timetables, exams and parents.", Icon = "graduation", SortOrder = 50, TradeNameHint = "The name parents and students know.", WorkspaceLabel = "Institute name", WorkspaceHint = "As parents know it, e.g. Saraswati Vidya Mandir Bikaner.", SizeLabel = "Number of students", SizeHint = "About how many students. Plans priced per student use this." },
    ];

    /// <summary>
    /// HOTEL and AGENCY both map to "HS", so one product can offer two entries. Matching is
    /// case-sensitive, unlike the product matching in ForProduct and DefaultFor.
    /// </summary>
    static string? BuiltInProduct(string code) => code switch
    {
        "HOTEL" or "AGENCY" => "HS",
        "RESTAURANT" => "DM",
        "RETAIL" => "KG",
        "EDUCATION" => "CS",
        _ => null,
    };

    /// The options for a product; all of them when no product is chosen.
    public static IReadOnlyList<SignupEntityOption> ForProduct(IReadOnlyList<SignupEntityOption> all, string? productCode)
    {
        // A null, empty or blank product code applies no filter at all.
        if (string.IsNullOrWhiteSpace(productCode)) return all;
        var filtered = all.Where(o => string.Equals(o.ProductCode, productCode, StringComparison.OrdinalIgnoreCase)).ToList();
        // Falls back to the whole list when nothing matches, so an unknown code such as "XX" never
        // leaves the visitor with no choices. Matching ignores case, so "dm" matches an option
        // whose ProductCode is "DM".
        return filtered.Count > 0 ? filtered : all;
    }

    /// The option to auto-select, or null when the visitor must pick (several would apply).
    public static string? DefaultFor(IReadOnlyList<SignupEntityOption> all, string? productCode)
    {
        // Only a one-item list gives a default here. With two or more options the visitor must
        // choose.
        if (string.IsNullOrWhiteSpace(productCode))
            return all.Count == 1 ? all[0].Code : null;   // no product chosen: only when there is just one
        // Options flagged IsHandoff are skipped. If a product has one direct option and one
        // handoff option, the direct one is preselected. Unlike ForProduct there is no fallback,
        // so an unmatched product code returns null.
        var direct = all.Where(o => !o.IsHandoff && string.Equals(o.ProductCode, productCode, StringComparison.OrdinalIgnoreCase)).ToList();
        return direct.Count == 1 ? direct[0].Code : null;
    }

    static bool IsAbsolute(string? path) => path is not null && path.StartsWith("https://", StringComparison.OrdinalIgnoreCase);

    private static SignupEntityOption ToOption(SignupEntityType r, Product? p)
    {
        string? handoffUrl = null;
        // Entries whose Flow is not Handoff always get a null URL.
        if (r.Flow == SignupEntityFlow.Handoff)
            handoffUrl = IsAbsolute(r.HandoffPath) ? r.HandoffPath : p is null ? null : p.AppBaseUrl.TrimEnd('/') + "/" + (r.HandoffPath ?? "").TrimStart('/');
        // A size field is required only when the entry also has a SizeLabel. The button, workspace
        // label and workspace hint fall back to generic text.
        return new SignupEntityOption(
            r.Code, r.Name, r.Caption,
            p?.Code, p?.Name, r.Icon, r.Flow, handoffUrl,
            r.HandoffButton ?? (p is null ? "Continue" : "Continue on " + p.Name),
            r.TradeNameHint,
            r.WorkspaceLabel ?? "Workspace name",
            r.WorkspaceHint ?? "Your outlet, property or business place.",
            r.SizeLabel, r.SizeHint, r.SizeLabel is not null && r.SizeRequired);
    }
}
