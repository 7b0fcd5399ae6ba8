using Alnotra.Core.Data.Approvals;

namespace Alnotra.Core.Data.Plans;

/// <summary>
/// Outcome of proposing or applying a platform change.
/// </summary>
public sealed record PlatformSwitchOutcome(bool Applied, Guid RequestId, string Message);

/// <summary>
/// Admin-side operations on one platform capability switch. A change is raised as a governed
/// approval request against the switch's own row.
/// </summary>
public sealed class PlatformSwitchService
{
   /// <summary>The governed approval action every platform switch change is raised as.</summary>
   public const string ApprovalAction = "capability.platform";

   /// <summary>The subject type of a switch row.</summary>
   public const string SubjectType = "ProductCapability";

   /// <summary>
   /// Takes no dependencies and sets no state. The only other members are the two constants, which
   /// are static, so every instance behaves the same and carries nothing from one call to the next.
   /// </summary>
   public PlatformSwitchService()
   {
   }
}

/// <summary>
/// Read-only view of one platform switch - its control, whether it is off, the latest note and
/// change time, and any pending request.
/// </summary>
public sealed record PlatformSwitchState(
   CapabilityControl Control,
   bool Off,
   string? Note,
   DateTime? ChangedAtUtc,
   ApprovalRow? Pending);
