namespace Alnotra.Messaging.Communication;

/// <summary>
/// The audit actor for communication-ledger entries: a tenant user or a platform staff member.
/// </summary>
public readonly record struct CommunicationLedgerActor(Guid? UserId, Guid? PlatformStaffId);
