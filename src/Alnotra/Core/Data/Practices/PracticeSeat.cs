using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Practices;

/// <summary>A caller's seat in a firm, with the firm itself.</summary>
public sealed record PracticeSeat(Guid PracticeId, Guid UserId, string Role, Practice Practice);
