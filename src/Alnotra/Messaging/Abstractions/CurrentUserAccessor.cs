/*
 * Holds a settable, optional user id, which is null until something assigns it.
 */
namespace Alnotra.Messaging.Abstractions;

public sealed class CurrentUserAccessor
{
    public Guid? UserId { get; set; }
}
