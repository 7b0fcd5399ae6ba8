namespace Alnotra.Console.Services;

/// <summary>Wire shape for one unit pick on invite-create. <c>Code</c> identifies the unit; <c>Role</c> is the granted role; <c>IsHome</c> marks the recipient's home unit.</summary>
public sealed record InviteUnitWire(string Code, string Role, bool IsHome);
