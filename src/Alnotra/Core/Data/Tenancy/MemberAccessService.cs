namespace Alnotra.Core.Data.Tenancy;

/// <summary>Constants for suspending, reactivating and removing organisation members.</summary>
public sealed class MemberAccessService
{
    /// <summary>Domain event names.</summary>
    public const string SuspendedEvent = "member.suspended";
    /// <summary>
    /// Each name is the "member." prefix followed by a past-tense action; keep that pattern when
    /// adding events.
    /// </summary>
    public const string ReactivatedEvent = "member.reactivated";
    public const string RemovedEvent = "member.removed";

    /// <summary>The extra-role cap.</summary>
    public const int MaxAdditionalRoles = 10;

    /// <summary>The feature code consulted for the member cap of an organisation tenant.</summary>
    public const string UserCapFeature = "users.max";
}
