/*
 * Offers one shared instance whose UserId always returns null.
 */
namespace Alnotra.Messaging.Abstractions;

public sealed class NullCurrentUserAccessor
{
    public static readonly NullCurrentUserAccessor Instance = new();
    public Guid? UserId => null;
}
