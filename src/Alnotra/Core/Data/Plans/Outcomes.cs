using Alnotra.Core.Common.Results;

namespace Alnotra.Core.Data.Plans;

/// <summary>The shared verb result: a value with its audit events, or an error.</summary>
public sealed record BillingOutcome<T>(T? Value, Error? Error, IReadOnlyList<BillingAudit> Audit)
{
    /// <summary>
    /// Success depends on the error alone, so a result with a null Value and no error still counts
    /// as Ok.
    /// </summary>
    public bool Ok => Error is null;
}

/// <summary>One attributable audit event.</summary>
public sealed record BillingAudit(string Action, string EntityType, string EntityId, object? Changes, short? ProductId, Guid? TenantId);

/// <summary>The acting principal.</summary>
public sealed record BillingActor(Guid UserId, string Name, Guid OrganisationId, string Role)
{
    /// <summary>
    /// The comparison is exact and case-sensitive: "Owner" or "OWNER" does not make the actor an
    /// owner.
    /// </summary>
    public bool IsOwner => Role == "owner";
}
