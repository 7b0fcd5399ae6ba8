using System;
using System.Collections.Generic;

namespace Alnotra.Messaging.Security;

/// <summary>
/// Envelope key material for messaging secrets. <see cref="Key"/> is the active base64 32-byte
/// key — the one every new ciphertext is sealed with. <see cref="PreviousKeys"/> holds the
/// outgoing key(s), keyed by their own key id, so a row sealed under a since-rotated key still
/// opens as long as its envelope's <c>KeyId</c> names an entry here.
/// An empty <see cref="Key"/> means no envelope key is configured.
/// </summary>
public class EncryptionSettings
{
    /// <summary>
    /// Configuration section name. An envelope opens only if its KeyId is the active KeyId or an
    /// entry in PreviousKeys. PreviousKeys looks keys up ordinally, so "K1" and "k1" are different
    /// ids.
    /// </summary>
    public const string SectionName = "Encryption";

    /// <summary>
    /// The default envelope <c>KeyId</c> token — not a secret, just a small constant carried
    /// unchanged into each envelope — and the maximum length of a key id.
    /// </summary>
    public const string DefaultKeyId = "k1";
    /// <summary>
    /// Upper bound on a key id's length in characters. The two-character default sits well inside
    /// it.
    /// </summary>
    public const int MaxKeyIdLength = 16;

    /// <summary>The envelope's <c>KeyId</c> token stamped on every new ciphertext, pointing at
    /// the active <see cref="Key"/>.</summary>
    public string? KeyId { get; set; }

    /// <summary>
    /// Active base64-encoded 32-byte key — the envelope key every new ciphertext is sealed with.
    /// Empty means no envelope key is configured.
    /// </summary>
    public string Key { get; set; } = string.Empty;

    /// <summary>
    /// Retained (now-outgoing) keys, keyed by their own envelope <c>KeyId</c>. Empty when
    /// <see cref="Key"/> has never been rotated.
    /// </summary>
    public Dictionary<string, string> PreviousKeys { get; set; } =
        new(StringComparer.Ordinal);
}
