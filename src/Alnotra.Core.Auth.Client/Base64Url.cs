namespace Alnotra.Core.Auth.Client;

/// <summary>The unpadded URL-safe base64 of JWT segments.</summary>
internal static class Base64Url
{
    /// <summary>Decodes a segment; malformed text throws <see cref="FormatException"/>.</summary>
    public static byte[] Decode(string segment) => System.Buffers.Text.Base64Url.DecodeFromChars(segment);
}
