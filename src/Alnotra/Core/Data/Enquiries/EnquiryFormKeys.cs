using System.Security.Cryptography;
using System.Text;

namespace Alnotra.Core.Data.Enquiries;

/// <summary>
/// The form's two hash keys, plus the one hash every contact value is put through.
/// </summary>
public sealed class EnquiryFormKeys
{
    /// <summary>HMAC key that signs fill-time and nonces.</summary>
    public byte[] Signing { get; set; }

    /// <summary>HMAC key the contact values are hashed under.</summary>
    public byte[] Pepper { get; set; }

    /// <summary>Hash a trimmed, non-empty contact value under the pepper; <c>null</c> when empty or missing.</summary>
    public string? Hash(string? value) => string.IsNullOrWhiteSpace(value)
        ? null
        : Convert.ToHexString(HMACSHA256.HashData(Pepper, Encoding.UTF8.GetBytes(value.Trim()))).ToLowerInvariant()[..32];
}
