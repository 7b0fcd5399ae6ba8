namespace Alnotra.Core.Data.Practices;

/// <summary>The person recorded as holding a client's file, as a practice sees it.</summary>
public sealed record PracticeClientOwner(string? FullName, string? Phone, string? Email);
