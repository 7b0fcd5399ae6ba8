using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace Alnotra.Core.Data.EndUsers;

/// <summary>
/// HMAC secret for one kind of end-user credential, at one version.
/// <c>oek</c> salts the mobile hash out of LOGIN_CREDENTIAL.LOGIN_HASH;
/// <c>sst</c> signs session tokens. Bumping <see cref="KeyId"/> starts a new
/// chain for login while the old one keeps resolving.
/// </summary>
public class EndUserKey
{
    public Guid Id { get; set; }
    /// <summary>
    /// A null ProductId is allowed, so lookups must handle keys not bound to any product.
    /// </summary>
    public short? ProductId { get; set; }
    public string Kind { get; set; } = null!;
    /// <summary>
    /// KeyId is text, so any ordering of versions is by string: "10" sorts before "9".
    /// </summary>
    public string KeyId { get; set; } = null!;
    public string SecretEncrypted { get; set; } = null!;
    public DateTime CreatedAtUtc { get; set; }
    public DateTime? RetiredAtUtc { get; set; }
}
