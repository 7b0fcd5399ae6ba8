namespace Alnotra.Messaging.Communication;

/// <summary>
/// A template's category lock, resolved and checked as one unit: whether it is valid and, if not,
/// why.
/// </summary>
public sealed record CategoryValidation(bool IsValid, string? Error);
