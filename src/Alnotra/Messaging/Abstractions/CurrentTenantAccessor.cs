/*
 * Holds a settable optional tenant id and a flag that asks for tenant filtering to be skipped.
 */
namespace Alnotra.Messaging.Abstractions;

public sealed class CurrentTenantAccessor
{
    public Guid? TenantId { get; set; }
    public bool BypassTenantFilter { get; set; }
}
