namespace Alnotra.Core.Data.Enquiries;

/// <summary>One choice on the enquiry form's question on who serves the place.</summary>
public sealed record OwnKind(string Code, string Title, string? Hint = null, string? After = null, string? AckNote = null, bool Active = true);
