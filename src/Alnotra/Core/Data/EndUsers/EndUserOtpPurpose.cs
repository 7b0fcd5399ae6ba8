using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace Alnotra.Core.Data.EndUsers;


/// <summary>
/// Per-purpose policy for end-user OTPs. A purpose is one sanctioned reason to
/// send a code — <c>login</c>, <c>verify</c>, <c>password_reset</c>, and so on.
/// A code sent for a purpose that is not registered for the product here is
/// refused rather than delivered, so a leaked API key cannot be turned into an
/// unrestricted SMS relay.
/// </summary>
public class EndUserOtpPurpose
{
    /// <summary>
    /// ProductId with Purpose names one policy, so the same word can carry different templates and
    /// limits in each product.
    /// </summary>
    public short ProductId { get; set; }
    public string Purpose { get; set; } = null!;

    /// <summary>Notification template rendered for the code. <c>{{code}}</c> is the substitution token.</summary>
    public string TemplateCode { get; set; } = null!;

    /// <summary>How long a code issued for this purpose remains redeemable.</summary>
    public byte ValidMinutes { get; set; } = 10;

    /// <summary>Cap on codes sent for this purpose, per user or per app per UTC day. 0 = no cap.</summary>
    public int DailyCeiling { get; set; }

    public DateOnly? AlertedOn { get; set; }
    /// <summary>
    /// This is false unless set, so a row built in code starts inactive.
    /// </summary>
    public bool IsActive { get; set; }
    public DateTime CreatedAtUtc { get; set; }
}
