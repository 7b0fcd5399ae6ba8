/*
 * Offers one shared instance whose TenantId always returns null.
 */
namespace Alnotra.Messaging.Abstractions;

public sealed class NullCurrentTenantAccessor
{
    public static readonly NullCurrentTenantAccessor Instance = new();
    public Guid? TenantId => null;
}
