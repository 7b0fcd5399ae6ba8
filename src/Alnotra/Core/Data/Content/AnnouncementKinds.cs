/*
 * Holds the fixed set of announcement kind strings, checks a value against the form's list and
 * turns a kind into a display label.
 */
namespace Alnotra.Core.Data.Content
{
    /// <summary>Announcement <c>Kind</c> values, as strings.</summary>
    public static class AnnouncementKinds
    {
        public const string PriceChange = "PriceChange";
        public const string StatutoryDeadline = "StatutoryDeadline";
        public const string Maintenance = "Maintenance";
        public const string Feature = "Feature";
        public const string General = "General";

        /// <summary>The order the console's form offers them, price change first.</summary>
        public static readonly IReadOnlyList<string> InFormOrder =
            [PriceChange, StatutoryDeadline, Maintenance, Feature, General];

        /// <summary>
        /// A kind is valid only if it is in InFormOrder, compared case-sensitively, so
        /// "pricechange" fails and a new constant must also be added there.
        /// </summary>
        public static bool IsValid(string? kind) => kind is not null && InFormOrder.Contains(kind);

        /// <summary>
        /// An unknown kind is shown as its raw text, and a null kind as a dash.
        /// </summary>
        public static string Label(string? kind) => kind switch
        {
            Maintenance => "Maintenance",
            Feature => "New feature",
            PriceChange => "Price change",
            StatutoryDeadline => "Statutory deadline",
            General => "General",
            _ => kind ?? "—",
        };
    }
}
