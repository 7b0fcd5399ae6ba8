namespace Alnotra.Shared.Account;

/// <summary>
///   The signed-in member taking a security action, with the organisation they act for
///   and whether they are its owner.
/// </summary>
public sealed record SecurityActor(Guid UserId, string? Name, Guid OrganisationId, bool IsOwner);
