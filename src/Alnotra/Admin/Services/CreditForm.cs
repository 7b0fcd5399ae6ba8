using Alnotra.Core.Common.Enums;

namespace Alnotra.Admin.Services;

/// <summary>The credit-issuance form: reason, settlement intent, amount and an optional text.</summary>
public sealed class CreditForm
{
    public CreditNoteReason Reason { get; set; } = CreditNoteReason.Other;
    /// <summary>
    /// Null until entered, which is distinct from zero.
    /// </summary>
    public decimal? Amount { get; set; }
    public string? Text { get; set; }
    /// <summary>
    /// Starts Unspecified, so an untouched form records no settlement intent.
    /// </summary>
    public CreditNoteSettlement Settlement { get; set; } = CreditNoteSettlement.Unspecified;
}
