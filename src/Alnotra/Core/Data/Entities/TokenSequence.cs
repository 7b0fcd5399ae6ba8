namespace Alnotra.Core.Data.Entities
{
    /// <summary>Per-(prefix, year) counter backing human-readable token numbers.</summary>
    public class TokenSequence
    {
        public string Prefix { get; set; } = default!; // "GRV", "TSM"...
        public short Year { get; set; }
        /// <summary>
        /// There is a separate row per Year, so each year's count starts fresh.
        /// </summary>
        public int NextValue { get; set; }
    }
}
