// A stand-in for the Alnotra server, for development only; not the product.
using System.Security.Cryptography;
using System.Text;

namespace Alnotra.Stubs.AlnotraServer;

/// <summary>
/// Authenticator codes as RFC 6238 gives them: HMAC-SHA1 over the 30-second step count, six
/// digits. Keys travel as RFC 4648 base32, the form authenticator apps take.
/// </summary>
public static class Totp
{
    const int StepSeconds = 30;
    const string Alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567";

    /// <summary>The code for the step that holds <paramref name="at"/>.</summary>
    public static string Code(byte[] key, DateTimeOffset at) => CodeForStep(key, at.ToUnixTimeSeconds() / StepSeconds);

    /// <summary>
    /// Whether the code is the one for now or for the step either side of it, so a code typed
    /// as it turns over, or on a clock a little off, still counts.
    /// </summary>
    public static bool Verify(byte[] key, string? code, DateTimeOffset now)
    {
        var typed = (code ?? "").Replace(" ", "", StringComparison.Ordinal);
        if (typed.Length != 6 || !typed.All(char.IsAsciiDigit)) return false;
        var step = now.ToUnixTimeSeconds() / StepSeconds;
        for (var d = -1; d <= 1; d++)
        {
            if (CryptographicOperations.FixedTimeEquals(
                Encoding.ASCII.GetBytes(CodeForStep(key, step + d)), Encoding.ASCII.GetBytes(typed)))
                return true;
        }
        return false;
    }

    static string CodeForStep(byte[] key, long step)
    {
        var counter = new byte[8];
        for (var i = 7; i >= 0; i--, step >>= 8) counter[i] = (byte)(step & 0xFF);
        using var hmac = new HMACSHA1(key);
        var hash = hmac.ComputeHash(counter);
        // Dynamic truncation: the low nibble of the last byte picks four bytes, top bit cleared.
        var offset = hash[^1] & 0x0F;
        var binary = ((hash[offset] & 0x7F) << 24) | (hash[offset + 1] << 16) | (hash[offset + 2] << 8) | hash[offset + 3];
        return (binary % 1_000_000).ToString("D6", System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>A new 20-byte key.</summary>
    public static byte[] NewKey() => RandomNumberGenerator.GetBytes(20);

    /// <summary>The otpauth link an authenticator app reads from the QR code.</summary>
    public static string Uri(string issuer, string account, byte[] key) =>
        $"otpauth://totp/{System.Uri.EscapeDataString(issuer)}:{System.Uri.EscapeDataString(account)}" +
        $"?secret={ToBase32(key)}&issuer={System.Uri.EscapeDataString(issuer)}&algorithm=SHA1&digits=6&period={StepSeconds}";

    public static string ToBase32(byte[] data)
    {
        var text = new StringBuilder((data.Length * 8 + 4) / 5);
        int buffer = 0, bits = 0;
        foreach (var b in data)
        {
            buffer = (buffer << 8) | b;
            bits += 8;
            while (bits >= 5)
            {
                text.Append(Alphabet[(buffer >> (bits - 5)) & 31]);
                bits -= 5;
            }
        }
        if (bits > 0) text.Append(Alphabet[(buffer << (5 - bits)) & 31]);
        return text.ToString();
    }

    /// <summary>Spaces, padding and case are ignored, as authenticator apps ignore them.</summary>
    public static byte[] FromBase32(string text)
    {
        var bytes = new List<byte>();
        int buffer = 0, bits = 0;
        foreach (var c in text.ToUpperInvariant())
        {
            if (c is ' ' or '=' or '-') continue;
            var value = Alphabet.IndexOf(c);
            if (value < 0) throw new FormatException($"'{c}' is not a base32 character.");
            buffer = (buffer << 5) | value;
            bits += 5;
            if (bits >= 8)
            {
                bytes.Add((byte)((buffer >> (bits - 8)) & 0xFF));
                bits -= 8;
            }
        }
        return bytes.ToArray();
    }
}
