using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;

namespace Alnotra.Core.Data.Tenancy;

// What "continue" hands back to the owner. The code / channel / destination itself stay
// INSIDE the service — a response carries only the row id and a masked destination, never
// the code and never the hash.
public sealed record OwnershipTransferStarted(Guid TransferId, Guid ToUserId, string ToName,
    string Channel, string MaskedDestination, DateTime ExpiresAtUtc);

/// <summary>
/// Unlike OwnershipTransferStarted, this carries no channel or masked destination, only the tenant
/// and both user ids.
/// </summary>
public sealed record OwnershipTransferDone(
    Guid TransferId, Guid TenantId, Guid FromUserId, Guid ToUserId, string ToName);

public sealed class WorkspaceOwnershipService
{
    public const string TransferredEvent = "ownership.transferred";
}
