namespace Alnotra.Console.Security;

/// <summary>An organisation a console user belongs to, picked from the org switcher.</summary>
public sealed record OrgChoice(Guid Id, string Name, string Role);
