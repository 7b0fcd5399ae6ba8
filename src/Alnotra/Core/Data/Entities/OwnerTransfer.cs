using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Entities;

// ---------------------------------------------------------------------------
// One handover of a partner to a different OTP contact. The process is:
//
//   1. AwaitingOtp — the incoming contact registered on the partner portal
//      and Alnotra issued an OTP. The admin confirming that code is the
//      check :  holding it proves the contact actually controls the
//      email / phone the partner gave us, so the account cannot be created
//      against an identifier the partner never handed over. An operator may
//      start a transfer directly without an OTP (RequestedByStaff), which
//      is recorded and skips this step.
//
//   2. PendingApproval — the OTP is verified. A transfer is never auto-applied:
//      it becomes an OwnerTransfer approval, so the second review approval and
//      the notification fan-out are the ordinary ApplicationCompleted ones —
//      no special-cased emails or approval handler.
//
//   3. Approved — the approval shipped through middleware and the partner's
//      sign-in contact is now the incoming one. The old contact loses
//      portal access by being deactivated (its tenant cap freed), NOT by
//      being deleted — its records live on. A contact with no
//      other partner is only deactivated when the operator explicitly asked
//      to deactivate it, because a shared admin may manage several partners.
//
// Rejected / Cancelled / Expired are terminal; Expired is the OTP window lapsing.
// ---------------------------------------------------------------------------
public class OwnerTransfer
{
    public Guid Id                          { get; set; }
    public Guid PartnerId                   { get; set; }
    /// <summary>
    /// The contact being replaced. It is deactivated on approval, not deleted, so this id keeps
    /// resolving.
    /// </summary>
    public Guid FromUserId                  { get; set; }
    public Guid ToUserId                    { get; set; }
    public Guid RequestedBy                 { get; set; }
    /// <summary>
    /// When true the transfer skips AwaitingOtp, so OtpVerifiedAtUtc can stay null for it.
    /// </summary>
    public bool RequestedByStaff            { get; set; }
    public string? Reason                   { get; set; }
    public DateTime RequestedAtUtc          { get; set; }
    /// <summary>Set when the incoming contact confirms the OTP.</summary>
    public DateTime? OtpVerifiedAtUtc       { get; set; }
    /// <summary>The ApplicationRequest carrying this transfer.</summary>
    public Guid? ApprovalRequestId          { get; set; }
    public DateTime? CompletedAtUtc         { get; set; }
    /// <summary>
    /// Explains a Rejected, Cancelled or Expired close.
    /// </summary>
    public string? ClosedReason             { get; set; }

    /// <summary>
    /// Expired can only follow AwaitingOtp, because it is the OTP window lapsing.
    /// </summary>
    public OwnerTransferStatus Status { get; set; } = OwnerTransferStatus.AwaitingOtp;
}
