/*
 * Actor with no user identity: UserId always returns null.
 */
namespace Alnotra.Core.Data;

public sealed class SystemActor
{
    public Guid? UserId => null;
}
