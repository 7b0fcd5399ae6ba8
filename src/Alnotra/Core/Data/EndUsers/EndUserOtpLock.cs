using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace Alnotra.Core.Data.EndUsers;

/// <summary>
/// Failure counter and lock for one (product, mobile) pair. A lock applies
/// across purposes: a wrong code on <c>login</c> and a wrong code on
/// <c>password_reset</c> spend the same allowance, because the number being
/// brute-forced is the mobile number, not the purpose.
/// </summary>
public class EndUserOtpLock
{
    public short ProductId { get; set; }
    /// <summary>
    /// Mobile is a plain string key, so it must be stored in the same E.164 form as
    /// EndUserOtpRequest.Mobile. Otherwise failures for one number split across rows.
    /// </summary>
    public string Mobile { get; set; } = null!;
    public int FailedCount { get; set; }
    public DateTime WindowStartUtc { get; set; }
    public DateTime? LockedUntilUtc { get; set; }
}
