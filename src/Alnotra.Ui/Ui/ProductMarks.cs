namespace Alnotra.Ui;

/// <summary>
/// The four Alnotra SaaS products and how they are dressed — DesiMenus, HotelSimplify, KashGenie and
/// CampusSimplify each get a mark, a caption and an icon.
/// </summary>
public static class ProductMarks
{
    /// <summary>URL of a product's mark, or null for an unknown product code.</summary>
    public static string? Url(string? code) => code?.Trim().ToUpperInvariant() switch
    {
        "DM" => "_content/Alnotra.Ui/products/desimenus.svg",
        "HS" => "_content/Alnotra.Ui/products/hotelsimplify.svg",
        "KG" => "_content/Alnotra.Ui/products/kashgenie.svg",
        "CS" => "_content/Alnotra.Ui/products/campussimplify.svg",
        _ => null,
    };

    /// <summary>One-line caption for the product; the supplied tagline wins when there is one.</summary>
    public static string Caption(string? code, string? tagline) => !string.IsNullOrWhiteSpace(tagline) ? tagline.Trim() : code?.Trim().ToUpperInvariant() switch
    {
        "DM" => "Restaurants, cafés and cloud kitchens: menus, orders, kitchen and billing.",
        "HS" => "Hotels, resorts and homestays: bookings, front desk, housekeeping and channel managers.",
        "KG" => "Shops, traders and distributors: GST billing, stock, accounts and returns.",
        "CS" => "Schools, colleges and coaching centres: admissions, fees, attendance, exams and parents.",
        _ => "An Alnotra product.",
    };

    /// <summary>The icon name that stands in for the product where no mark is wanted.</summary>
    public static string Icon(string? code) => code?.Trim().ToUpperInvariant() switch
    {
        "DM" => "utensils",
        "HS" => "bed",
        "KG" => "store",
        "CS" => "graduation",
        _ => "package",
    };
}
