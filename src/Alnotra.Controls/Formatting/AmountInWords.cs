namespace Alnotra.Controls.Formatting;

/// <summary>
/// Indian-style number and amount-in-words for the forms: <c>12345678</c> is
/// One Crore Twenty Three Lakh Forty Five Thousand Six Hundred Seventy Eight, and
/// grouping past the thousand is by twos — lakhs and crores.
/// </summary>
public static class AmountInWords
{
    static readonly string[] Ones =
    {
        "Zero", "One", "Two", "Three", "Four", "Five", "Six",
        "Seven", "Eight", "Nine", "Ten", "Eleven", "Twelve",
        "Thirteen", "Fourteen", "Fifteen", "Sixteen",
        "Seventeen", "Eighteen", "Nineteen",
    };

    static readonly string[] Tens =
    {
        "", "", "Twenty", "Thirty", "Forty", "Fifty",
        "Sixty", "Seventy", "Eighty", "Ninety",
    };

    /// <summary>Whole number only: <c>45678</c> → <c>"Forty Five Thousand Six Hundred Seventy Eight"</c>.</summary>
    public static string Number(long n)
    {
        if (n == 0) return Ones[0];
        // long.MinValue has no positive counterpart, so negating it would overflow.
        if (n < 0) return n == long.MinValue
            ? throw new ArgumentOutOfRangeException(nameof(n))
            : "Minus " + Number(-n);

        var parts = new List<string>(5);
        long crore = n / 10_000_000;  n %= 10_000_000;
        // Crores recurse through Number, so a count past 99 is itself spelled Indian-style:
        // 1,000,000,000,000 gives "One Lakh Crore".
        if (crore > 0) parts.Add(Number(crore) + " Crore");
        long lakh = n / 100_000;      n %= 100_000;
        // Once crores are removed, lakhs and thousands are each below 100, so UpTo99 covers them.
        if (lakh > 0) parts.Add(UpTo99((int)lakh) + " Lakh");
        long thousand = n / 1_000;    n %= 1_000;
        if (thousand > 0) parts.Add(UpTo99((int)thousand) + " Thousand");
        long hundred = n / 100;       n %= 100;
        if (hundred > 0) parts.Add(Ones[hundred] + " Hundred");
        if (n > 0) parts.Add(UpTo99((int)n));

        return string.Join(" ", parts);
    }

    /// <summary>
    /// The amount strip: <c>"Rupees Forty Five Thousand Six Hundred Seventy Eight and
    /// Twelve Paise Only"</c> — the subunit part only when the fraction is non-zero.
    /// </summary>
    public static string Amount(decimal amount, string unit = "Rupees", string subunit = "Paise",
        string suffix = "Only")
    {
        // Rounding comes first so 9.999 becomes whole 10 with no paise, not 9 and a fraction.
        var rounded = decimal.Round(amount, 2, MidpointRounding.AwayFromZero);
        bool negative = rounded < 0;
        decimal abs = Math.Abs(rounded);
        decimal whole = decimal.Truncate(abs);
        // A decimal can exceed long, and the cast below would overflow.
        if (whole > long.MaxValue) throw new ArgumentOutOfRangeException(nameof(amount));
        // After rounding to two places the fraction times 100 is an exact whole number from 0 to
        // 99.
        int paise = (int)((abs - whole) * 100);

        string words = $"{unit} {Number((long)whole)}";
        // A zero whole part still reads "Rupees Zero", e.g. 0.50 gives "Rupees Zero and Fifty
        // Paise Only".
        if (paise > 0) words += $" and {UpTo99(paise)} {subunit}";
        if (!string.IsNullOrEmpty(suffix)) words += $" {suffix}";

        // The sign goes before the unit: -1.50 gives "Minus Rupees One and Fifty Paise Only".
        return negative ? "Minus " + words : words;
    }

    static string UpTo99(int n)
    {
        if (n < 20) return Ones[n];
        string tail = Tens[n / 10];
        return n % 10 == 0 ? tail : tail + " " + Ones[n % 10];
    }
}
