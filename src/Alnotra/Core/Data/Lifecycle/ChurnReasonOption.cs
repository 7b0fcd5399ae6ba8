namespace Alnotra.Core.Data.Lifecycle;

/// <summary>
/// One choice on the "why do you want to leave" screen: what the page shows (<c>Label</c>),
/// what's recorded (<c>Code</c>), and whether choosing it asks a follow-up about who someone's
/// switching to (<c>AsksCompetitor</c>).
/// </summary>
public sealed record ChurnReasonOption(string Code, string Label, bool AsksCompetitor);
