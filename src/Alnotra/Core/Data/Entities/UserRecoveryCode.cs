using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// One single-use recovery code for use when the authenticator app has been lost. Stored as
/// a salted hash; the plaintext is shown to the user once, at generation. Regenerating a set
/// retires the old one en bloc by setting <see cref="UsedAtUtc"/>, so an unused code from a
/// previous batch can never be redeemed.
/// </summary>
[Table("UserRecoveryCodes", Schema = CoreTables.Schema)]
public class UserRecoveryCode
{
    [Key]
    public Guid Id { get; set; }

    public Guid UserId { get; set; }

    /// <summary>
    /// Codes generated together share a BatchId. Regenerating retires the whole batch by stamping
    /// UsedAtUtc on its unused rows.
    /// </summary>
    public Guid BatchId { get; set; }

    /// <summary>
    /// Each code has its own salt. CodeHash is computed over it, and the plaintext is not kept.
    /// </summary>
    public string Salt { get; set; } = null!;

    public string CodeHash { get; set; } = null!;

    public DateTime CreatedAtUtc { get; set; }

    /// <summary>
    /// Null means redeemable. It is set either by redemption or by batch retirement.
    /// </summary>
    public DateTime? UsedAtUtc { get; set; }

    public string? UsedIp { get; set; }
}
